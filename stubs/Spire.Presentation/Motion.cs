// A small replacement of the Spire.Presentation API, written from the calls that
// MineVo.DBUtility/XSpirePpt.cs makes, over DocumentFormat.OpenXml.
// This file: slide transitions (p:transition) and the main animation sequence (p:timing).
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;

namespace Spire.Presentation.Drawing.Transition
{
    /// <summary>Named as the transition elements of the file format; Other for one not listed.</summary>
    public enum TransitionType
    {
        None, Blinds, Checker, Circle, Comb, Cover, Cut, Diamond, Dissolve, Fade, Newsflash, Plus, Pull, Push,
        Random, RandomBar, Split, Strips, Wedge, Wheel, Wipe, Zoom,
        Conveyor, Doors, Ferris, Flash, Flip, Flythrough, Gallery, Glitter, Honeycomb, Pan, Prism, Reveal,
        Ripple, Shred, Switch, Vortex, Warp, WheelReverse, Window, Morph,
        FallOver, Drape, Curtains, Wind, Prestige, Fracture, Crush, PeelOff, PageCurlDouble, PageCurlSingle,
        Airplane, Origami, Other
    }

    public enum TransitionSoundMode { None, StartSound, StopPreviousSound }

    public enum TransitionSpeed { Fast, Medium, Slow }

    /// <summary>A slide's transition; a slide without one has type None.</summary>
    public class SlideShowTransition
    {
        readonly OpenXmlElement transition;

        internal SlideShowTransition(OpenXmlElement transition) { this.transition = transition; }

        OpenXmlElement Effect => transition?.ChildElements.FirstOrDefault(e => e.LocalName != "sndAc" && e.LocalName != "extLst");

        public TransitionType Type
        {
            get
            {
                if (Effect == null) return TransitionType.None;
                var name = Effect.LocalName == "prstTrans" ? Effect.Attr("prst") ?? "fallOver" : Effect.LocalName;
                return Enum.TryParse(name, true, out TransitionType type) ? type : TransitionType.Other;
            }
        }

        /// <summary>The effect's options as the file writes them (e.g. "u" for up), or null for none.</summary>
        public string Option => Effect == null || Effect.GetAttributes().Count == 0 ? null
            : string.Join(",", Effect.GetAttributes().Select(a => a.Value));

        public TransitionSpeed Speed => transition.Attr("spd") == "slow" ? TransitionSpeed.Slow
            : transition.Attr("spd") == "med" ? TransitionSpeed.Medium : TransitionSpeed.Fast;

        /// <summary>Milliseconds: the duration the file sets, else the one its speed stands for.</summary>
        public uint Duration => transition == null ? 0
            : transition.Attr("dur") != null ? uint.Parse(transition.Attr("dur"))
            : Speed == TransitionSpeed.Slow ? 1000u : Speed == TransitionSpeed.Medium ? 750u : 500u;

        OpenXmlElement Sound => transition.Child("sndAc")?.FirstChild;

        public TransitionSoundMode SoundMode => Sound?.LocalName == "stSnd" ? TransitionSoundMode.StartSound
            : Sound?.LocalName == "endSnd" ? TransitionSoundMode.StopPreviousSound : TransitionSoundMode.None;

        public bool Loop => Xml.Flag(Sound.Attr("loop"), false);
        public bool AdvanceOnClick => Xml.Flag(transition.Attr("advClick"), true);
        /// <summary>Milliseconds; 0 when the slide does not advance by itself.</summary>
        public uint AdvanceAfterTime => (uint)Xml.Long(transition.Attr("advTm"));
    }
}

namespace Spire.Presentation.Drawing.Animation
{
    /// <summary>
    /// Entrance and exit effects by their preset number. Effects of the other classes carry
    /// 1000 × class + preset number (emphasis 1, motion path 2, verb 3, media 4), so they print as
    /// numbers, as do presets this list does not name.
    /// </summary>
    public enum AnimationEffectType
    {
        Custom, Appear, Fly, Blinds, Box, Checkerboard, Circle, Crawl, Diamond, Dissolve, Fade, FlashOnce,
        Peek, Plus, RandomBars, Spiral, Split, Stretch, Strips, Swivel, Wedge, Wheel, Wipe, Zoom,
        RandomEffects, Boomerang, Bounce, ColorReveal, Credits, EaseIn, Float, GrowAndTurn
    }

    public class Timeline
    {
        internal Timeline(OpenXmlElement timing)
        {
            MainSequence = (timing?.Descendants() ?? Enumerable.Empty<OpenXmlElement>())
                .Where(e => e.LocalName == "cTn" && e.Attr("nodeType") == "mainSeq")
                .SelectMany(seq => seq.Descendants().Where(e => e.LocalName == "cTn" && e.Attr("presetClass") != null))
                .Select(e => new AnimationEffect(e)).ToList();
        }

        /// <summary>The effects of the click sequence, in the order they run.</summary>
        public IList<AnimationEffect> MainSequence { get; }
    }

    /// <summary>One effect: a p:cTn with a preset class.</summary>
    public class AnimationEffect
    {
        static readonly string[] classes = { "entr", "emph", "path", "verb", "mediacall" };
        readonly OpenXmlElement cTn;

        internal AnimationEffect(OpenXmlElement cTn) { this.cTn = cTn; }

        public AnimationEffectType AnimationEffectType
        {
            get
            {
                var id = (int)Xml.Long(cTn.Attr("presetID"));
                var kind = cTn.Attr("presetClass") == "exit" ? 0 : Math.Max(0, Array.IndexOf(classes, cTn.Attr("presetClass")));
                return (AnimationEffectType)(1000 * kind + id);
            }
        }

        /// <summary>The preset's variant, e.g. the direction of a fly-in (4 from the bottom, 8 from the left).</summary>
        public int Subtype => (int)Xml.Long(cTn.Attr("presetSubtype"));

        public ShapeTarget ShapeTarget => new ShapeTarget
        {
            Id = (uint)Xml.Long(cTn.Descendants().FirstOrDefault(e => e.LocalName == "spTgt").Attr("spid"))
        };

        public Timing Timing => new Timing(cTn);

        OpenXmlElement Iterate => cTn.Child("iterate");

        /// <summary>"el" (all at once), "wd" (by word) or "lt" (by letter).</summary>
        public string IterateType => Iterate.Attr("type") ?? "el";

        /// <summary>The delay between the parts: a percentage of the effect, or seconds.</summary>
        public float IterateTimeValue => Iterate.Child("tmPct") != null ? Xml.Long(Iterate.Child("tmPct").Attr("val")) / 1000f
            : Xml.Long(Iterate.Child("tmAbs").Attr("val")) / 1000f;
    }

    public class ShapeTarget
    {
        public uint Id;
    }

    public class Timing
    {
        readonly OpenXmlElement cTn;

        internal Timing(OpenXmlElement cTn) { this.cTn = cTn; }

        /// <summary>Seconds: the longest of the effect's timed behaviours.</summary>
        public float Duration => cTn.Descendants().Where(e => e.LocalName == "cTn" && long.TryParse(e.Attr("dur"), out _))
            .Select(e => Xml.Long(e.Attr("dur")) / 1000f).DefaultIfEmpty(0).Max();

        /// <summary>How often the effect runs; "indefinite" gives infinity.</summary>
        public float RepeatCount => cTn.Attr("repeatCount") == "indefinite" ? float.PositiveInfinity
            : Xml.Long(cTn.Attr("repeatCount"), 1000) / 1000f;
    }
}

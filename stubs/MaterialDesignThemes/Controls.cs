// Stand-in for the MaterialDesignThemes.Wpf controls that MineVo's XAML names (not served by the
// package registry here): Chip, PackIcon, PopupBox and Badged, drawn with plain WPF controls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// The library's PackIconKind has thousands of kinds; only four are declared in this stub.
    /// </summary>
    public enum PackIconKind { ApplicationCogOutline, BadgeAccountHorizontal, Cart, LanConnect }

    /// <summary>An icon of the kinds MineVo uses, shown as a symbol character.</summary>
    public class PackIcon : ContentControl
    {
        /// <summary>
        /// The library draws each kind as vector path geometry; in this stub a single text
        /// character stands in for it.
        /// </summary>
        private static readonly Dictionary<PackIconKind, string> Glyphs = new Dictionary<PackIconKind, string>
        {
            { PackIconKind.ApplicationCogOutline, "\u2699" }, { PackIconKind.BadgeAccountHorizontal, "\u263A" },
            { PackIconKind.Cart, "\u2709" }, { PackIconKind.LanConnect, "\u21C4" },
        };

        public static readonly DependencyProperty KindProperty = DependencyProperty.Register("Kind", typeof(PackIconKind), typeof(PackIcon),
            new PropertyMetadata(PackIconKind.ApplicationCogOutline, (d, e) => ((PackIcon)d).Content = Glyphs[(PackIconKind)e.NewValue]));

        public PackIcon() { Content = Glyphs[Kind]; VerticalContentAlignment = VerticalAlignment.Center; }

        public PackIconKind Kind { get { return (PackIconKind)GetValue(KindProperty); } set { SetValue(KindProperty, value); } }
    }

    /// <summary>A clickable chip: an optional icon before its content.</summary>
    public class Chip : Button
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(Chip),
            new PropertyMetadata(null, (d, e) => ((Chip)d).Arrange()));

        private object text;

        public Chip() { Margin = new Thickness(4, 0, 4, 0); Padding = new Thickness(8, 2, 8, 2); }

        public object Icon { get { return GetValue(IconProperty); } set { SetValue(IconProperty, value); } }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (!(newContent is StackPanel && ((StackPanel)newContent).Tag == this)) { text = newContent; Arrange(); }
        }

        private void Arrange()
        {
            if (Icon == null) return;
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Tag = this };
            panel.Children.Add(new ContentControl { Content = Icon, Margin = new Thickness(0, 0, 4, 0) });
            panel.Children.Add(new ContentControl { Content = text });
            Content = panel;
        }
    }

    public enum PopupBoxPlacementMode { BottomAndAlignLeftEdges, BottomAndAlignRightEdges }

    /// <summary>A menu button that opens its content in a popup; a button clicked inside closes it.</summary>
    [ContentProperty("PopupContent")]
    public class PopupBox : ContentControl
    {
        private readonly Popup popup = new Popup { StaysOpen = false };
        private readonly ContentControl host = new ContentControl { Background = Brushes.White };

        public PopupBox()
        {
            ToggleButton toggle = new ToggleButton { Content = "\u22EE", Padding = new Thickness(8, 2, 8, 2) };
            popup.PlacementTarget = toggle;
            popup.Child = new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Background = Brushes.White, Child = host };
            toggle.Checked += (s, e) => popup.IsOpen = true;
            popup.Closed += (s, e) => toggle.IsChecked = false;
            host.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => popup.IsOpen = false));
            Grid grid = new Grid();
            grid.Children.Add(toggle);
            grid.Children.Add(popup);
            Content = grid;
            PlacementMode = PopupBoxPlacementMode.BottomAndAlignRightEdges;
        }

        public object PopupContent { get { return host.Content; } set { host.Content = value; } }

        public bool StaysOpen { get { return popup.StaysOpen; } set { popup.StaysOpen = value; } }

        public PopupBoxPlacementMode PlacementMode
        {
            get { return popup.HorizontalOffset < 0 ? PopupBoxPlacementMode.BottomAndAlignRightEdges : PopupBoxPlacementMode.BottomAndAlignLeftEdges; }
            set { popup.Placement = value == PopupBoxPlacementMode.BottomAndAlignRightEdges ? System.Windows.Controls.Primitives.PlacementMode.Left : System.Windows.Controls.Primitives.PlacementMode.Bottom; }
        }
    }

    /// <summary>Its content with a small badge at the top right; an empty badge is hidden.</summary>
    public class Badged : ContentControl
    {
        public static readonly DependencyProperty BadgeProperty = DependencyProperty.Register("Badge", typeof(object), typeof(Badged));

        public Badged()
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Badge") { RelativeSource = RelativeSource.TemplatedParent });
            text.SetValue(TextBlock.ForegroundProperty, Brushes.White);
            text.SetValue(TextBlock.FontSizeProperty, 10.0);
            text.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 4, 0));
            FrameworkElementFactory badge = new FrameworkElementFactory(typeof(Border), "badge");
            // The colours are fixed in this stub (white text on orange-red), whereas the library
            // takes them from its BadgeForeground and BadgeBackground properties.
            badge.SetValue(Border.BackgroundProperty, Brushes.OrangeRed);
            badge.SetValue(Border.CornerRadiusProperty, new CornerRadius(8));
            badge.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            badge.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            badge.SetValue(FrameworkElement.MarginProperty, new Thickness(0, -8, -8, 0));
            badge.AppendChild(text);
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            grid.AppendChild(badge);
            ControlTemplate template = new ControlTemplate(typeof(Badged)) { VisualTree = grid };
            foreach (object empty in new object[] { null, "" })
                template.Triggers.Add(new Trigger { Property = BadgeProperty, Value = empty, Setters = { new Setter(VisibilityProperty, Visibility.Collapsed, "badge") } });
            Template = template;
        }

        public object Badge { get { return GetValue(BadgeProperty); } set { SetValue(BadgeProperty, value); } }
    }
}

/*
 * Code-behind for a lock-screen settings page. The constructor hands the page's controls to
 * GlobalConfig, then shows or hides option panels by the background combo box's selected index and
 * previews the stored image path. Change handlers save each control through GlobalConfig.Save,
 * keyed by the page's Title and Tag, and picture radio buttons copy their ImageBrush source into
 * the text box that drives the preview. Seven app-slot buttons share one handler that remembers
 * the clicked button in btnCurrent and opens a context menu. A menu choice writes its icon URI and
 * item name into that slot's pair of text boxes, and Window_Load later rebuilds the slot icons
 * from those URIs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using XWin10.Common;

namespace XWin10
{
    /// <summary>
    /// PageLockScreen.xaml 的交互逻辑
    /// </summary>
    public partial class PageLockScreen : Page
    {
        /// <summary>
        /// Assigned only when the advanced slideshow window is opened, and used again in
        /// SubWindowClosed to bring that owner window back, so it stays null until then.
        /// </summary>
        PersonalizeWindow mMyOwner;
        /// <summary>
        /// The app-slot button last clicked; item_Click reads it to know which slot a menu choice
        /// belongs to. The initial Button has no name, so it matches no case in item_Click's
        /// switch.
        /// </summary>
        private Button btnCurrent = new Button();
        public PageLockScreen()
        {
            // Must run first so the named controls exist before they are gathered into the list
            // below.
            InitializeComponent();

            // Controls handed to GlobalConfig together. The seven tbLockScreenApp boxes hold icon
            // URIs and the seven tbLockScreenAppVal boxes hold menu item names, both written by
            // item_Click.
            List<object> items = new List<object> {cbLockScreenBackground, tbLockScreenSelectSlideImage,
                cbGetFromLockScreen, cbShowLockScreenImageWhenLogin,
                rbLockScreenSelectSlideImageSystem, rbLockScreenSelectSlideImageBeach,
                rbLockScreenSelectSlideImageDive, rbLockScreenSelectSlideImageCliff,
                rbLockScreenSelectSlideImageEvening, cbShowLockScreenImageWhenLogin,
                tbLockScreenApp1, tbLockScreenApp2, tbLockScreenApp3, tbLockScreenApp4, tbLockScreenApp5,
                tbLockScreenApp6, tbLockScreenApp7, tbLockScreenAppVal1, tbLockScreenAppVal2, tbLockScreenAppVal3,
                tbLockScreenAppVal4, tbLockScreenAppVal5, tbLockScreenAppVal6, tbLockScreenAppVal7 };
            // The switch below reads the combo box index and the image path right after this call,
            // so it depends on the control state that Init leaves behind.
            GlobalConfig.Init(items, false);
            // Indexes 0, 1 and 2 each show a different set of panels; any other index, such as -1
            // when nothing is selected, leaves every panel as declared in XAML.
            switch (cbLockScreenBackground.SelectedIndex)
            {
                // Hides all four option panels, then previews the stored image if one is set.
                case 0:
                    {
                        spLockScreenSelectSlideImage.Visibility = Visibility.Collapsed;
                        spSelectAlbumForSlide.Visibility = Visibility.Collapsed;
                        btnAdvanceSlideSetup.Visibility = Visibility.Collapsed;
                        spGetFromLockScreen.Visibility = Visibility.Collapsed;
                        // An empty path skips the preview, because new Uri("") throws.
                        if (tbLockScreenSelectSlideImage.Text != "")
                        {
                            // The brush is built straight from the text box, so the stored string
                            // must parse as an absolute URI for the preview to appear.
                            ImageBrush imageBrush = new ImageBrush
                            {
                                ImageSource = new BitmapImage(new Uri(tbLockScreenSelectSlideImage.Text))
                            };
                            spBackgroundPriview.Background = imageBrush;
                        }
                        break;
                    }
                // Shows the picture chooser and the lock-screen extras panel, then previews the
                // stored image; btnAdvanceSlideSetup is left as it is.
                case 1:
                    {
                        spLockScreenSelectSlideImage.Visibility = Visibility.Visible;
                        spSelectAlbumForSlide.Visibility = Visibility.Collapsed;
                        spGetFromLockScreen.Visibility = Visibility.Visible;
                        if (tbLockScreenSelectSlideImage.Text != "")
                        {
                            ImageBrush imageBrush = new ImageBrush
                            {
                                ImageSource = new BitmapImage(new Uri(tbLockScreenSelectSlideImage.Text))
                            };
                            spBackgroundPriview.Background = imageBrush;
                        }
                        break;
                    }
                // Shows the album chooser, the advanced slideshow button and the extras panel; no
                // preview is painted for this choice.
                case 2:
                    {
                        spLockScreenSelectSlideImage.Visibility = Visibility.Collapsed;
                        spSelectAlbumForSlide.Visibility = Visibility.Visible;
                        btnAdvanceSlideSetup.Visibility = Visibility.Visible;
                        spGetFromLockScreen.Visibility = Visibility.Visible;
                        break;
                    }
            }
        }
        /// <summary>
        /// Despite its name, this overload handles SelectionChanged. It saves the changed selector
        /// and re-applies the panel visibility for the current background index, without repainting
        /// the preview.
        /// </summary>
        private void btnSave_Click(object sender, SelectionChangedEventArgs e)
        {
            // RemovedItems is empty when a selector gets its first selection, so an event where
            // nothing was previously selected saves nothing and changes no panel.
            if (e.RemovedItems.Count > 0)
            {
                // Title and Tag are page properties passed on as keys; ToString throws if either
                // is null, so both must be set on the page.
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
                // Here case 1 also collapses btnAdvanceSlideSetup, so switching from index 2 to 1
                // hides the button that index 2 showed.
                switch (cbLockScreenBackground.SelectedIndex)
                {
                    case 0:
                        {
                            spLockScreenSelectSlideImage.Visibility = Visibility.Collapsed;
                            spSelectAlbumForSlide.Visibility = Visibility.Collapsed;
                            btnAdvanceSlideSetup.Visibility = Visibility.Collapsed;
                            spGetFromLockScreen.Visibility = Visibility.Collapsed;
                            break;
                        }
                    case 1:
                        {
                            spLockScreenSelectSlideImage.Visibility = Visibility.Visible;
                            spSelectAlbumForSlide.Visibility = Visibility.Collapsed;
                            btnAdvanceSlideSetup.Visibility = Visibility.Collapsed;
                            spGetFromLockScreen.Visibility = Visibility.Visible;
                            break;
                        }
                    case 2:
                        {
                            spLockScreenSelectSlideImage.Visibility = Visibility.Collapsed;
                            spSelectAlbumForSlide.Visibility = Visibility.Visible;
                            btnAdvanceSlideSetup.Visibility = Visibility.Visible;
                            spGetFromLockScreen.Visibility = Visibility.Visible;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Overload for routed clicks: saves the sender, then repaints the preview from
        /// tbLockScreenSelectSlideImage.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Any exception, for example from an empty or malformed path, is swallowed. If Save
            // itself throws, the preview step is skipped as well.
            try
            {
                GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
                ImageBrush imageBrush = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri(tbLockScreenSelectSlideImage.Text))
                };
                spBackgroundPriview.Background = imageBrush;
            }
            catch
            {

            }
        }

        private void btnLockScreenSelectSlideImage_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Handler for the picture radio buttons. Each button carries its picture as an ImageBrush
        /// in Foreground, and that picture becomes the selected background path.
        /// </summary>
        private void btnSelectBackgroundImage_Click(object sender, RoutedEventArgs e)
        {
            List<object> items = new List<object> {rbLockScreenSelectSlideImageSystem, rbLockScreenSelectSlideImageBeach,
                rbLockScreenSelectSlideImageDive, rbLockScreenSelectSlideImageCliff,
                rbLockScreenSelectSlideImageEvening };
            // All five radio buttons are saved together first, so their checked states are stored
            // before the path changes.
            GlobalConfig.Save(items, Title.ToString(), Tag.ToString(), false);
            // The as-cast yields null when Foreground is not an ImageBrush, and the next line
            // would then throw; every radio button wired here must use an ImageBrush foreground.
            ImageBrush im = ((RadioButton)sender).Foreground as ImageBrush;
            // The image source's string form becomes the stored path, and it must parse as an
            // absolute URI for the preview below and for later restores.
            tbLockScreenSelectSlideImage.Text = im.ImageSource.ToString();
            ImageBrush imageBrush = new ImageBrush
            {
                ImageSource = new BitmapImage(new Uri(tbLockScreenSelectSlideImage.Text))
            };
            spBackgroundPriview.Background = imageBrush;
            // The text box is saved last, once it holds the new path. Setting its Text may also
            // raise TextChanged and save it through that handler.
            GlobalConfig.Save(tbLockScreenSelectSlideImage, Title.ToString(), Tag.ToString());
        }

        private void listbox1_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            _ = listBox.SelectedIndex;


        }

        /// <summary>
        /// Every slot button opens the same menu. The switch only filters by name, so a button not
        /// named btnLockScreenApp1 to 7 opens nothing, though it still becomes btnCurrent.
        /// </summary>
        private void btnLockScreenApp_Click(object sender, RoutedEventArgs e)
        {
            // btnCurrent must be set before the menu opens, because item_Click runs later and uses
            // it to pick the slot.
            btnCurrent = sender as Button;
            switch (btnCurrent.Name)
            {
                case "btnLockScreenApp1":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp2":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp3":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp4":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp5":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp6":
                    {
                        ShowLockScreenApp();
                        break;
                    }
                case "btnLockScreenApp7":
                    {
                        ShowLockScreenApp();
                        break;
                    }
            }
        }
        /// <summary>
        /// Builds a new context menu on every call with fourteen entries. Each entry has a pack-URI
        /// icon from the application's resources, a Name and a display Header, and each is wired to
        /// item_Click.
        /// </summary>
        private void ShowLockScreenApp()
        {
            ContextMenu cm = new ContextMenu();
            // item_Click stores this Name in the slot's value box and the icon's URI in the slot's
            // path box; picking this entry stores "addNone".
            MenuItem miNone = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenNone.png")) },
                Name = "addNone",
                Header = "无"
            };
            miNone.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miNone);
            MenuItem miTranslate = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenTranslate.png")) },
                Name = "addTranslate",
                Header = "翻译"
            };
            miTranslate.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miTranslate);
            MenuItem mi3D = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreen3D.png")) },
                Name = "add3D",
                Header = "3D查看器"
            };

            mi3D.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(mi3D);
            MenuItem miWeather = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenWeather.png")) },
                Name = "addWeather",
                Header = "天气"
            };

            miWeather.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miWeather);
            MenuItem miClock = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenClock.png")) },
                Name = "addClock",
                Header = "闹钟和时钟"
            };

            miClock.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miClock);
            MenuItem miNote = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenNote.png")) },
                Name = "addNote",
                Header = "便笺",
            };

            miNote.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miNote);
            MenuItem miContent = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenContent.png")) },
                Name = "addMicrosoft",
                Header = "Microsoft内容",
            };

            miContent.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miContent);
            MenuItem miHelp = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenHelp.png")) },
                Name = "addHelp",
                Header = "获取帮助",
            };

            miHelp.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miHelp);
            MenuItem miMail = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenMail.png")) },
                Name = "addMail",
                Header = "Mail",
            };

            miMail.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miMail);
            MenuItem miXbox = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenXbox.png")) },
                Name = "addXbox",
                Header = "Xbox主机小帮手",
            };

            miXbox.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miXbox);
            MenuItem miSolitaire = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenSolitaire.png")) },
                Name = "addSolitaire",
                Header = "Microsoft Solitaire Collectic",
            };

            miSolitaire.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miSolitaire);
            MenuItem miSupport = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenSupport.png")) },
                Name = "addSupport",
                Header = "SupportAssist",
            };

            miSupport.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miSupport);
            MenuItem miCalendar = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenCalendar.png")) },
                Name = "addCalendar",
                Header = "Calendar",
            };

            miCalendar.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miCalendar);
            MenuItem miStore = new MenuItem
            {
                Icon = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/IconLockScreenStore.png")) },
                Name = "addStore",
                Header = "Microsoft Store",
            };

            miStore.Click += new RoutedEventHandler(item_Click);
            cm.Items.Add(miStore);

            // Setting IsOpen shows the menu at once; it is not attached to the button as its
            // ContextMenu.
            cm.IsOpen = true;
        }
        /// <summary>
        /// Copies the chosen entry's icon onto the current slot button and records both its icon
        /// URI and its Name in that slot's text boxes.
        /// </summary>
        void item_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            if (mi.Icon != null)
            {
                // The slot image is a template part named imageApp. If the template has no such
                // Image, nothing is shown or recorded.
                if (btnCurrent.Template.FindName("imageApp", btnCurrent) is Image image1)
                {
                    // The button reuses the same BitmapImage the menu icon holds, which is why its
                    // UriSource can be read back below.
                    image1.Source = (mi.Icon as Image).Source;
                    switch (btnCurrent.Name)
                    {
                        case "btnLockScreenApp1":
                            {
                                // This AbsoluteUri is the text Window_Load later turns back into
                                // the icon. The Name, such as "addWeather", records which entry
                                // was picked.
                                tbLockScreenApp1.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal1.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp2":
                            {
                                tbLockScreenApp2.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal2.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp3":
                            {
                                tbLockScreenApp3.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal3.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp4":
                            {
                                tbLockScreenApp4.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal4.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp5":
                            {
                                tbLockScreenApp5.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal5.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp6":
                            {
                                tbLockScreenApp6.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal6.Text = mi.Name;
                                break;
                            }
                        case "btnLockScreenApp7":
                            {
                                tbLockScreenApp7.Text = (image1.Source as BitmapImage).UriSource.AbsoluteUri;
                                tbLockScreenAppVal7.Text = mi.Name;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Third overload, for TextChanged: saves the text box on every change, including changes
        /// made in code by item_Click and btnSelectBackgroundImage_Click.
        /// </summary>
        private void btnSave_Click(object sender, TextChangedEventArgs e)
        {
            GlobalConfig.Save(sender, Title.ToString(), Tag.ToString());
        }

        /// <summary>
        /// Rebuilds each slot's icon from its stored URI. Template.FindName finds parts only after
        /// the template is applied, so this must run once the buttons are loaded, not in the
        /// constructor.
        /// </summary>
        private void Window_Load(object sender, RoutedEventArgs e)
        {
            // One try block covers all seven slots, so a malformed URI in one slot stops the
            // restore of every later slot.
            try
            {
                Image image = new Image();
                // An empty path leaves the slot with the image its template declares.
                if (tbLockScreenApp1.Text != "")
                {
                    if (btnLockScreenApp1.Template.FindName("imageApp", btnLockScreenApp1) is Image image1)
                    {
                        image1.Source = new BitmapImage(new Uri(tbLockScreenApp1.Text));
                    }
                }

                if (tbLockScreenApp2.Text != "")
                {
                    if (btnLockScreenApp2.Template.FindName("imageApp", btnLockScreenApp2) is Image image2)
                    {
                        image2.Source = new BitmapImage(new Uri(tbLockScreenApp2.Text));
                    }
                }

                if (tbLockScreenApp3.Text != "")
                {
                    if (btnLockScreenApp3.Template.FindName("imageApp", btnLockScreenApp3) is Image image3)
                    {
                        image3.Source = new BitmapImage(new Uri(tbLockScreenApp3.Text));
                    }
                }

                if (tbLockScreenApp4.Text != "")
                {
                    if (btnLockScreenApp4.Template.FindName("imageApp", btnLockScreenApp4) is Image image4)
                    {
                        image4.Source = new BitmapImage(new Uri(tbLockScreenApp4.Text));
                    }
                }

                if (tbLockScreenApp5.Text != "")
                {
                    if (btnLockScreenApp5.Template.FindName("imageApp", btnLockScreenApp5) is Image image5)
                    {
                        image5.Source = new BitmapImage(new Uri(tbLockScreenApp5.Text));
                    }
                }

                if (tbLockScreenApp6.Text != "")
                {
                    if (btnLockScreenApp6.Template.FindName("imageApp", btnLockScreenApp6) is Image image6)
                    {
                        image6.Source = new BitmapImage(new Uri(tbLockScreenApp6.Text));
                    }
                }

                if (tbLockScreenApp7.Text != "")
                {
                    if (btnLockScreenApp7.Template.FindName("imageApp", btnLockScreenApp7) is Image image7)
                    {
                        image7.Source = new BitmapImage(new Uri(tbLockScreenApp7.Text));
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Hides the owning window while the advanced slideshow window is open; SubWindowClosed
        /// shows it again when that window closes.
        /// </summary>
        private void btnAdvanceSlideSetup_Click(object sender, RoutedEventArgs e)
        {
            // The cast throws if the page is hosted in any other window type. If the page is in no
            // window, GetWindow gives null and Hide below throws.
            mMyOwner = (PersonalizeWindow)Window.GetWindow(this);

            AdvanceSlideSetupWindow advanceSlideSetupWindow = new AdvanceSlideSetupWindow(mMyOwner);
            // Closed is hooked before Show, so the owner comes back however the child window is
            // closed.
            advanceSlideSetupWindow.Closed += SubWindowClosed;
            advanceSlideSetupWindow.Show();
            mMyOwner.Hide();
        }

        /// <summary>
        /// Exceptions from Show are swallowed, for example when the owner window has been closed in
        /// the meantime.
        /// </summary>
        public void SubWindowClosed(object sender, EventArgs e)
        {
            try
            {
                mMyOwner.Show();
            }
            catch
            {

            }
        }

        /// <summary>
        /// ShowDialog blocks until the screen-saver window closes. The owner stays visible but
        /// takes no input, unlike the hide-and-show path used for the advanced slideshow window.
        /// </summary>
        private void btnScreenSaverSetup_Click(object sender, RoutedEventArgs e)
        {
            ScreenSaverSetupWindow screenSaverSetupWindow = new ScreenSaverSetupWindow();
            screenSaverSetupWindow.ShowDialog();
        }
    }
}

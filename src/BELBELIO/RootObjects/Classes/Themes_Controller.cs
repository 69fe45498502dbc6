/*
 * Keeps the application's visual theme as an XML document and turns its values into WPF resources.
 * LoadTheme fills Current_Theme from a caller-supplied string, a per-user file or an embedded
 * default, loads the theme catalogue into CS_Themes, and then calls RefreshTheme. RefreshTheme
 * reads each typed static property and writes the result into the application's first merged
 * resource dictionary under a key equal to the property name. Each getter parses its node text
 * from Current_Theme on every read, and most setters write text back to it. A change made through
 * a setter reaches the UI only after RefreshTheme runs again, except for the Brush setters, which
 * also update the resource directly.
 */
using System.Windows;
using System.Xml.Linq;
using System.Windows.Media;
using System.Windows.Controls;
using System;
using System.IO;
using static BELBELIO.RootObjects.Classes.Common;
using static BELBELIO.RootObjects.Classes.xDoc_Controller;

namespace BELBELIO.RootObjects.Classes
{
    /// <summary>
    /// Every member is static, so one theme document and one catalogue are shared by the whole
    /// process.
    /// </summary>
    class Themes_Controller
    {
        /// <summary>
        /// Catalogue of selectable themes. LoadTheme replaces it on every call, and Enum_Themes
        /// reads its Theme elements.
        /// </summary>
        public static XDocument CS_Themes = new XDocument();
        /// <summary>
        /// The active theme. Every node getter reads from it and every node setter writes into it,
        /// so it must be loaded before RefreshTheme or any property is used; until then it is an
        /// empty document.
        /// </summary>
        public static XDocument Current_Theme = new XDocument();
        /// <summary>
        /// NameSpace is passed through to getResourceText to locate the embedded XML resources. A
        /// non-empty ThemeString is parsed as the theme itself and skips the file and default
        /// lookup, but the catalogue is still reloaded and the resources refreshed.
        /// </summary>
        public static void LoadTheme(string NameSpace, string ThemeString = "")
        {
            if (string.IsNullOrEmpty(ThemeString))
            {
                string themeFileName = "CommonThemeV2";
                // The per-user folder under the roaming application-data path, for example
                // C:\Users\name\AppData\Roaming\BELBELIO.
                string themeFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\BELBELIO";

                // Holding the left Ctrl key while this runs bypasses a saved theme file and forces
                // the embedded default. Without a saved file, the default is used as well.
                if (File.Exists(themeFolder + @"\" + themeFileName) && !System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl))
                {
                    Current_Theme = loadDocumentFile(themeFolder + @"\" + themeFileName);
                }
                else
                {
                    Current_Theme = loadDocumentString(getResourceText("RootObjects/Resources/ThemeDefault.xml", NameSpace));
                }
            }
            else
            {
                Current_Theme = loadDocumentString(ThemeString);
            }

            // The catalogue always comes from the embedded resource, whichever source supplied the
            // current theme.
            CS_Themes = loadDocumentString(getResourceText("RootObjects/Resources/ThemeList.xml", NameSpace));

            // Runs last so that the getters read the document just loaded.
            RefreshTheme();
        }
        /// <summary>
        /// Writes one entry into the application's merged dictionary at dictionaryIndex. Assigning
        /// through the indexer adds the key or replaces its existing value, so repeated refreshes
        /// overwrite rather than duplicate.
        /// </summary>
        public static void setMergedDictionaries(Int32 dictionaryIndex, string dictionaryKey, object dictionaryItem)
        {
            // A null item leaves the existing resource untouched. A colour missing from the theme
            // therefore keeps whatever value the key held before.
            if (dictionaryItem != null)
            {
                try
                {
                    Application.Current.Resources.MergedDictionaries[dictionaryIndex][dictionaryKey] = dictionaryItem;
                }
                catch (Exception e)
                {
                    // Failures, such as an index with no merged dictionary behind it, are reported
                    // as a general-level notification instead of being thrown, so one bad key does
                    // not stop the rest of RefreshTheme.
                    Notifications_Controller.Notifications.NLA(e.Message, Notifications_Controller.Alert_Objects.CE_Alert_Level.General);
                }
            }
        }
        /// <summary>
        /// Short alias used by RefreshTheme.
        /// </summary>
        public static void smd(Int32 dictionaryIndex, string dictionaryKey, object dictionaryItem) => setMergedDictionaries(dictionaryIndex, dictionaryKey, dictionaryItem);
        /// <summary>
        /// Pushes every theme value into merged dictionary 0, with the resource key matching the
        /// property name. Each read re-parses Current_Theme, so call this after changing values
        /// through the colour, font or double setters for the UI to pick them up.
        /// </summary>
        public static void RefreshTheme()
        {
            // Double values are boxed and never null, so a missing or unparsable node is written
            // as 0 rather than skipped.
            smd(0, "MainWindowScale", MainWindowScale);
            smd(0, "MainWindowBackGroundGradient1", MainWindowBackGroundGradient1);
            smd(0, "MainWindowBackGroundGradient2", MainWindowBackGroundGradient2);
            smd(0, "MainWindowBackGroundLinearGradientBrushOpacity", MainWindowBackGroundLinearGradientBrushOpacity);
            // Gradient getters never return null. Each read builds a new brush object, so the
            // resource is replaced on every refresh.
            smd(0, "MainWindowBackGroundLinearGradientBrush", MainWindowBackGroundLinearGradientBrush);
            smd(0, "MainWindowBackGroundLinearGradientBrushInversed", MainWindowBackGroundLinearGradientBrushInversed);

            smd(0, "TitleFrameFontFamily", TitleFrameFontFamily);
            smd(0, "TitleFrameFontSize", TitleFrameFontSize);
            smd(0, "TitleFrameScale", TitleFrameScale);
            smd(0, "TitleFrameForegroundColor", TitleFrameForegroundColor);
            smd(0, "TitleFrameBackGroundGradient1", TitleFrameBackGroundGradient1);
            smd(0, "TitleFrameBackGroundGradient2", TitleFrameBackGroundGradient2);
            smd(0, "TitleFrameBackGroundLinearGradientBrushOpacity", TitleFrameBackGroundLinearGradientBrushOpacity);
            smd(0, "TitleFrameBackGroundLinearGradientBrush", TitleFrameBackGroundLinearGradientBrush);
            smd(0, "TitleFrameBackGroundLinearGradientBrushInversed", TitleFrameBackGroundLinearGradientBrushInversed);

            smd(0, "ContentFrameFontFamily", ContentFrameFontFamily);
            smd(0, "ContentFrameFontSize", ContentFrameFontSize);
            smd(0, "ContentFrameScale", ContentFrameScale);
            smd(0, "ContentFrameForegroundColor", ContentFrameForegroundColor);
            smd(0, "ContentFrameBackGroundGradient1", ContentFrameBackGroundGradient1);
            smd(0, "ContentFrameBackGroundGradient2", ContentFrameBackGroundGradient2);
            smd(0, "ContentFrameBackGroundLinearGradientBrushOpacity", ContentFrameBackGroundLinearGradientBrushOpacity);
            // The content highlighter opacity is written before the highlighter brush, which reads
            // it through its own getter.
            smd(0, "ContentFrameBackGroundLinearGradientBrushHighlighterOpacity", ContentFrameBackGroundLinearGradientBrushHighlighterOpacity);
            smd(0, "ContentFrameBackGroundLinearGradientBrush", ContentFrameBackGroundLinearGradientBrush);
            smd(0, "ContentFrameBackGroundLinearGradientBrushInversed", ContentFrameBackGroundLinearGradientBrushInversed);
            // Built from ContentFrameForegroundColor rather than the background gradient colours.
            smd(0, "ContentFrameBackGroundLinearGradientBrushHighlighter", ContentFrameBackGroundLinearGradientBrushHighlighter);

            // Only colour and brush keys are refreshed for the notification frame.
            smd(0, "NotificationFrameForegroundColor", NotificationFrameForegroundColor);
            smd(0, "NotificationFrameBackGroundGradient1", NotificationFrameBackGroundGradient1);
            smd(0, "NotificationFrameBackGroundGradient2", NotificationFrameBackGroundGradient2);
            smd(0, "NotificationFrameBackGroundLinearGradientBrushOpacity", NotificationFrameBackGroundLinearGradientBrushOpacity);
            smd(0, "NotificationFrameBackGroundLinearGradientBrush", NotificationFrameBackGroundLinearGradientBrush);
            smd(0, "NotificationFrameBackGroundLinearGradientBrushInversed", NotificationFrameBackGroundLinearGradientBrushInversed);

            smd(0, "BordersForegroundColor", BordersForegroundColor);
            smd(0, "BordersBackGroundGradient1", BordersBackGroundGradient1);
            smd(0, "BordersBackGroundGradient2", BordersBackGroundGradient2);
            smd(0, "BordersBackGroundLinearGradientBrushOpacity", BordersBackGroundLinearGradientBrushOpacity);
            smd(0, "BordersBackGroundLinearGradientBrush", BordersBackGroundLinearGradientBrush);
            smd(0, "BordersBackGroundLinearGradientBrushInversed", BordersBackGroundLinearGradientBrushInversed);
            // Uses the border highlighter opacity, read directly by that brush's getter.
            smd(0, "BordersBackGroundLinearGradientBrushHighlighter", BordersBackGroundLinearGradientBrushHighlighter);
        }
        /// <summary>
        /// One ComboBox entry: the text shown for a theme plus the XML node it came from, so a
        /// selection can be traced back to its catalogue element.
        /// </summary>
        public struct CS_Themes_List { public string Display_Name { get; set; } public XNode? xNode { get; set; } }
        /// <summary>
        /// Rebuilds TC from the Theme elements of CS_Themes. It depends on LoadTheme having filled
        /// the catalogue first.
        /// </summary>
        public static void Enum_Themes(ref ComboBox TC)
        {
            TC.Items.Clear();
            // Old sort descriptions are cleared so that they do not stack on top of the one added
            // at the end.
            TC.Items.SortDescriptions.Clear();
            // The ComboBox displays each entry's Display_Name property instead of the struct's
            // ToString text.
            TC.DisplayMemberPath = "Display_Name";
            var q = nodesReturn("//Theme", CS_Themes);

            if (q == null)
            {
                // With no query result, the box is left empty and unsorted.
                return;
            }

            foreach (XNode Node in q)
            {
                // A theme without Name text is listed under an empty display name rather than
                // being dropped.
                CS_Themes_List themeEntry = new CS_Themes_List { Display_Name = nodeValue(nodeReturn("Name", Node)) ?? "", xNode = Node };
                TC.Items.Add(themeEntry);
            }

            // Added after the items are in, so the items view orders them alphabetically by
            // Display_Name; for example, Dark, Blue and Light are shown as Blue, Dark, Light.
            var sortByContent = new System.ComponentModel.SortDescription("Display_Name", System.ComponentModel.ListSortDirection.Ascending);
            TC.Items.SortDescriptions.Add(sortByContent);
        }
        /// <summary>
        /// Parses the node text with BrushConverter. For example, #FF336699 yields a
        /// SolidColorBrush of that colour. Empty or absent text yields null, which RefreshTheme
        /// then skips.
        /// </summary>
        public static Brush? getNodeBrush(string NodeName)
        {
            string _Value = nodeValue("Theme/" + NodeName, "", Current_Theme);
            Brush? brush = null;

            if (_Value != "" && _Value != null)
            {
                // Text the converter cannot parse is not caught here, so its exception reaches the
                // caller.
                brush = (Brush?)new BrushConverter().ConvertFromString(_Value);
            }

            return brush;
        }
        /// <summary>
        /// Unlike setNodeColor, this updates both the theme document and the live resource, so the
        /// change shows without a RefreshTheme call. NodeName is used as both the node path suffix
        /// and the resource key.
        /// </summary>
        public static void setNodeBrush(String NodeBrushString, string NodeName)
        {
            Brush? newBrush = null;

            if (NodeBrushString != null)
            {
                // The XML is written before conversion, so text the converter rejects is already
                // stored when the exception is thrown.
                nodeUpdate("Theme/" + NodeName, NodeBrushString, Current_Theme);
                newBrush = (Brush?)new BrushConverter().ConvertFromString(NodeBrushString);
                Application.Current.Resources.MergedDictionaries[0][NodeName] = newBrush;
            }
        }
        /// <summary>
        /// The ColorConverter counterpart of getNodeBrush, used for gradient stop colours.
        /// </summary>
        public static Color? getNodeColor(string NodeName)
        {
            string _Value = nodeValue("Theme/" + NodeName, "", Current_Theme);
            Color? newColor = null;

            // Empty or whitespace-only text gives null rather than a colour. An ArgumentException
            // or FormatException from the converter, as for malformed colour text, also gives
            // null, while any other exception propagates to the caller.
            if (_Value != null && _Value.Trim() != "")
            {
                try
                {
                    newColor = (Color?)ColorConverter.ConvertFromString(_Value);
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                }
            }
            return newColor;
        }
        /// <summary>
        /// Color.ToString gives the #AARRGGBB form. For example, opaque red is stored as #FFFF0000,
        /// which getNodeColor parses back to the same colour.
        /// </summary>
        public static void setNodeColor(Color color, string NodeName) => nodeUpdate("Theme/" + NodeName, color.ToString(), Current_Theme);
        /// <summary>
        /// Always returns a new FontFamily built from the node text, never null. For example, Segoe
        /// UI names that family.
        /// </summary>
        public static FontFamily? getNodeFont(string NodeName) => new FontFamily(nodeValue("Theme/" + NodeName, "", Current_Theme));
        /// <summary>
        /// Stores the font's text form, which getNodeFont later passes back to the FontFamily
        /// constructor.
        /// </summary>
        public static void setNodeFont(FontFamily NodeValue, string NodeName) => nodeUpdate("Theme/" + NodeName, NodeValue.ToString(), Current_Theme);
        /// <summary>
        /// A missing or unparsable value leaves the out variable at its default, so the result is
        /// 0. For example, 1.25 gives 1.25, and abc gives 0. Parsing follows the current culture.
        /// </summary>
        private static double getNodeDouble(string NodeName)
        {
            double.TryParse(nodeValue("Theme/" + NodeName, "", Current_Theme), out double _returnValue);
            return _returnValue;
        }
        /// <summary>
        /// Formats with the current culture, matching the parse in getNodeDouble.
        /// </summary>
        private static void setNodeDouble(double NodeValue, string NodeName) => nodeUpdate("Theme/" + NodeName, NodeValue.ToString(), Current_Theme);

        #region TopLevelSetGet

        /// <summary>
        /// Scale factor for the main window, stored as text and parsed on each read.
        /// </summary>
        public static double MainWindowScale { get => getNodeDouble("MainWindowScale"); set => setNodeDouble(value, "MainWindowScale"); }
        /// <summary>
        /// Colour properties ignore a null assignment, so a node cannot be cleared through them. A
        /// value is written only to the XML and reaches the resources on the next RefreshTheme.
        /// </summary>
        public static Color? MainWindowBackGroundGradient1 { get => getNodeColor("MainWindowBackGroundGradient1"); set { if (value != null) setNodeColor((Color)value, "MainWindowBackGroundGradient1"); } }
        public static Color? MainWindowBackGroundGradient2 { get => getNodeColor("MainWindowBackGroundGradient2"); set { if (value != null) setNodeColor((Color)value, "MainWindowBackGroundGradient2"); } }
        /// <summary>
        /// Reads and writes the same node as MainWindowBackGroundGradient2, but as a Brush. Its
        /// setter stores the brush's text, which for a SolidColorBrush is its #AARRGGBB colour, and
        /// updates the resource at once.
        /// </summary>
        public static Brush? MainWindowBackGroundGradient2Brush { get => getNodeBrush("MainWindowBackGroundGradient2"); set { if (value != null) setNodeBrush(value.ToString(), "MainWindowBackGroundGradient2"); } }
        /// <summary>
        /// Opacity applied to both main window gradient brushes. A missing node gives 0, which
        /// makes those brushes fully transparent.
        /// </summary>
        public static double MainWindowBackGroundLinearGradientBrushOpacity { get => getNodeDouble("MainWindowBackGroundLinearGradientBrushOpacity"); set => setNodeDouble(value, "MainWindowBackGroundLinearGradientBrushOpacity"); }
        /// <summary>
        /// Vertical gradient in relative coordinates: from the top edge at (0,0) to the bottom edge
        /// at (0,1). Gradient1 sits at offset 0 and Gradient2 at offset 1.
        /// </summary>
        public static LinearGradientBrush? MainWindowBackGroundLinearGradientBrush
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = MainWindowBackGroundLinearGradientBrushOpacity;

                // A colour that is absent or unparsable only drops its stop, so the brush may end
                // up with one stop or none.
                if (MainWindowBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)MainWindowBackGroundGradient1, 0));
                }
                if (MainWindowBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)MainWindowBackGroundGradient2, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Same layout as the non-inversed brush, with the two colours swapped: Gradient2 at the
        /// top and Gradient1 at the bottom.
        /// </summary>
        public static LinearGradientBrush? MainWindowBackGroundLinearGradientBrushInversed
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = MainWindowBackGroundLinearGradientBrushOpacity;

                if (MainWindowBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)MainWindowBackGroundGradient2, 0));
                }
                if (MainWindowBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)MainWindowBackGroundGradient1, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Font properties ignore null assignments. The stored text reaches the resource only
        /// through RefreshTheme.
        /// </summary>
        public static FontFamily? TitleFrameFontFamily { get => getNodeFont("TitleFrameFontFamily"); set { if (value != null) setNodeFont(value, "TitleFrameFontFamily"); } }
        public static double TitleFrameFontSize { get => getNodeDouble("TitleFrameFontSize"); set => setNodeDouble(value, "TitleFrameFontSize"); }
        public static double TitleFrameScale { get => getNodeDouble("TitleFrameScale"); set => setNodeDouble(value, "TitleFrameScale"); }
        /// <summary>
        /// Foreground is stored as brush text. The setter writes both the theme node and the
        /// resource under the same key.
        /// </summary>
        public static Brush? TitleFrameForegroundColor { get => getNodeBrush("TitleFrameForegroundColor"); set { if (value != null) setNodeBrush(value.ToString(), "TitleFrameForegroundColor"); } }
        public static Color? TitleFrameBackGroundGradient1 { get => getNodeColor("TitleFrameBackGroundGradient1"); set { if (value != null) setNodeColor((Color)value, "TitleFrameBackGroundGradient1"); } }
        public static Color? TitleFrameBackGroundGradient2 { get => getNodeColor("TitleFrameBackGroundGradient2"); set { if (value != null) setNodeColor((Color)value, "TitleFrameBackGroundGradient2"); } }
        public static double TitleFrameBackGroundLinearGradientBrushOpacity { get => getNodeDouble("TitleFrameBackGroundLinearGradientBrushOpacity"); set => setNodeDouble(value, "TitleFrameBackGroundLinearGradientBrushOpacity"); }
        /// <summary>
        /// Top-to-bottom gradient from TitleFrameBackGroundGradient1 to
        /// TitleFrameBackGroundGradient2, faded by the title opacity.
        /// </summary>
        public static LinearGradientBrush? TitleFrameBackGroundLinearGradientBrush
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = TitleFrameBackGroundLinearGradientBrushOpacity;

                if (TitleFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)TitleFrameBackGroundGradient1, 0));
                }
                if (TitleFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)TitleFrameBackGroundGradient2, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// The title gradient reversed, with Gradient2 on top.
        /// </summary>
        public static LinearGradientBrush? TitleFrameBackGroundLinearGradientBrushInversed
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = TitleFrameBackGroundLinearGradientBrushOpacity;
                if (TitleFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)TitleFrameBackGroundGradient2, 0));
                }
                if (TitleFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)TitleFrameBackGroundGradient1, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Content frame values follow the same get and set pattern as the title frame values.
        /// </summary>
        public static FontFamily? ContentFrameFontFamily { get => getNodeFont("ContentFrameFontFamily"); set { if (value != null) setNodeFont(value, "ContentFrameFontFamily"); } }
        public static double ContentFrameFontSize { get => getNodeDouble("ContentFrameFontSize"); set => setNodeDouble(value, "ContentFrameFontSize"); }
        public static double ContentFrameScale { get => getNodeDouble("ContentFrameScale"); set => setNodeDouble(value, "ContentFrameScale"); }
        public static Brush? ContentFrameForegroundColor { get => getNodeBrush("ContentFrameForegroundColor"); set { if (value != null) setNodeBrush(value.ToString(), "ContentFrameForegroundColor"); } }
        public static Color? ContentFrameBackGroundGradient1 { get => getNodeColor("ContentFrameBackGroundGradient1"); set { if (value != null) setNodeColor((Color)value, "ContentFrameBackGroundGradient1"); } }
        public static Color? ContentFrameBackGroundGradient2 { get => getNodeColor("ContentFrameBackGroundGradient2"); set { if (value != null) setNodeColor((Color)value, "ContentFrameBackGroundGradient2"); } }
        public static double ContentFrameBackGroundLinearGradientBrushOpacity { get => getNodeDouble("ContentFrameBackGroundLinearGradientBrushOpacity"); set => setNodeDouble(value, "ContentFrameBackGroundLinearGradientBrushOpacity"); }
        /// <summary>
        /// Opacity for both content highlighter brushes, kept apart from the plain background
        /// opacity so highlights can be fainter or stronger.
        /// </summary>
        public static double ContentFrameBackGroundLinearGradientBrushHighlighterOpacity { get => getNodeDouble("ContentFrameBackGroundLinearGradientBrushHighlighterOpacity"); set => setNodeDouble(value, "ContentFrameBackGroundLinearGradientBrushHighlighterOpacity"); }
        /// <summary>
        /// Top-to-bottom gradient from ContentFrameBackGroundGradient1 to
        /// ContentFrameBackGroundGradient2.
        /// </summary>
        public static LinearGradientBrush? ContentFrameBackGroundLinearGradientBrush
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = ContentFrameBackGroundLinearGradientBrushOpacity;
                if (ContentFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient1, 0));
                }
                if (ContentFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient2, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// The content gradient reversed, with Gradient2 on top.
        /// </summary>
        public static LinearGradientBrush? ContentFrameBackGroundLinearGradientBrushInversed
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = ContentFrameBackGroundLinearGradientBrushOpacity;
                if (ContentFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient2, 0));
                }
                if (ContentFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient1, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// A single-colour fill in gradient form: both stops carry the content foreground colour,
        /// so the result is that colour at the highlighter opacity.
        /// </summary>
        public static LinearGradientBrush? ContentFrameBackGroundLinearGradientBrushHighlighter
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = ContentFrameBackGroundLinearGradientBrushHighlighterOpacity;

                // With no foreground value, an empty brush with only its opacity set is returned.
                if (ContentFrameForegroundColor == null)
                { return newBrush; }

                // Taking the colour assumes the foreground text was converted to a
                // SolidColorBrush, which is what BrushConverter gives for colour text.
                SolidColorBrush s = ((SolidColorBrush)ContentFrameForegroundColor);
                if (ContentFrameForegroundColor != null) { newBrush.GradientStops.Add(new GradientStop(s.Color, 0)); }
                if (ContentFrameForegroundColor != null) { newBrush.GradientStops.Add(new GradientStop(s.Color, 1)); }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Uses the content background gradient colours with the highlighter opacity, instead of
        /// the foreground colour.
        /// </summary>
        public static LinearGradientBrush? ContentFrameBackGroundLinearGradientBrushHighlighter2
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = ContentFrameBackGroundLinearGradientBrushHighlighterOpacity;
                if (ContentFrameBackGroundGradient1 != null) { newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient1, 0)); }
                if (ContentFrameBackGroundGradient2 != null) { newBrush.GradientStops.Add(new GradientStop((Color)ContentFrameBackGroundGradient2, 1)); }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Notification frame values follow the same get and set pattern as the other frames.
        /// </summary>
        public static FontFamily? NotificationFrameFontFamily { get => getNodeFont("NotificationFrameFontFamily"); set { if (value != null) setNodeFont(value, "NotificationFrameFontFamily"); } }
        public static double NotificationFrameFontSize { get => getNodeDouble("NotificationFrameFontSize"); set => setNodeDouble(value, "NotificationFrameFontSize"); }
        public static double NotificationFrameScale { get => getNodeDouble("NotificationFrameScale"); set => setNodeDouble(value, "NotificationFrameScale"); }
        public static Brush? NotificationFrameForegroundColor { get => getNodeBrush("NotificationFrameForegroundColor"); set { if (value != null) setNodeBrush(value.ToString(), "NotificationFrameForegroundColor"); } }
        public static Color? NotificationFrameBackGroundGradient1 { get => getNodeColor("NotificationFrameBackGroundGradient1"); set { if (value != null) setNodeColor((Color)value, "NotificationFrameBackGroundGradient1"); } }
        public static Color? NotificationFrameBackGroundGradient2 { get => getNodeColor("NotificationFrameBackGroundGradient2"); set { if (value != null) setNodeColor((Color)value, "NotificationFrameBackGroundGradient2"); } }
        public static double NotificationFrameBackGroundLinearGradientBrushOpacity { get => getNodeDouble("NotificationFrameBackGroundLinearGradientBrushOpacity"); set => setNodeDouble(value, "NotificationFrameBackGroundLinearGradientBrushOpacity"); }
        /// <summary>
        /// Top-to-bottom gradient from NotificationFrameBackGroundGradient1 to
        /// NotificationFrameBackGroundGradient2.
        /// </summary>
        public static LinearGradientBrush? NotificationFrameBackGroundLinearGradientBrush
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = NotificationFrameBackGroundLinearGradientBrushOpacity;
                if (NotificationFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)NotificationFrameBackGroundGradient1, 0));
                }
                if (NotificationFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)NotificationFrameBackGroundGradient2, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// The notification gradient reversed, with Gradient2 on top.
        /// </summary>
        public static LinearGradientBrush? NotificationFrameBackGroundLinearGradientBrushInversed
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = NotificationFrameBackGroundLinearGradientBrushOpacity;
                if (NotificationFrameBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)NotificationFrameBackGroundGradient2, 0));
                }
                if (NotificationFrameBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)NotificationFrameBackGroundGradient1, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Border values follow the same pattern. The foreground setter also updates the live
        /// resource.
        /// </summary>
        public static Brush? BordersForegroundColor { get => getNodeBrush("BordersForegroundColor"); set { if (value != null) setNodeBrush(value.ToString(), "BordersForegroundColor"); } }
        public static Color? BordersBackGroundGradient1 { get => getNodeColor("BordersBackGroundGradient1"); set { if (value != null) setNodeColor((Color)value, "BordersBackGroundGradient1"); } }
        public static Color? BordersBackGroundGradient2 { get => getNodeColor("BordersBackGroundGradient2"); set { if (value != null) setNodeColor((Color)value, "BordersBackGroundGradient2"); } }
        public static double BordersBackGroundLinearGradientBrushOpacity { get => getNodeDouble("BordersBackGroundLinearGradientBrushOpacity"); set => setNodeDouble(value, "BordersBackGroundLinearGradientBrushOpacity"); }
        /// <summary>
        /// Opacity used by the border highlighter brush, read separately from the plain border
        /// opacity.
        /// </summary>
        public static double BordersBackGroundLinearGradientBrushHighlighterOpacity { get => getNodeDouble("BordersBackGroundLinearGradientBrushHighlighterOpacity"); set => setNodeDouble(value, "BordersBackGroundLinearGradientBrushHighlighterOpacity"); }
        /// <summary>
        /// Top-to-bottom gradient from BordersBackGroundGradient1 to BordersBackGroundGradient2.
        /// </summary>
        public static LinearGradientBrush? BordersBackGroundLinearGradientBrush
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = BordersBackGroundLinearGradientBrushOpacity;
                if (BordersBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient1, 0));
                }
                if (BordersBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient2, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// The border gradient reversed, with Gradient2 on top.
        /// </summary>
        public static LinearGradientBrush? BordersBackGroundLinearGradientBrushInversed
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = BordersBackGroundLinearGradientBrushOpacity;
                if (BordersBackGroundGradient2 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient2, 0));
                }
                if (BordersBackGroundGradient1 != null)
                {
                    newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient1, 1));
                }
                return newBrush;
            }
            set { }
        }
        /// <summary>
        /// Both stops use BordersBackGroundGradient1, so the fill is that one colour at the border
        /// highlighter opacity. If that colour is absent, no stops are added.
        /// </summary>
        public static LinearGradientBrush? BordersBackGroundLinearGradientBrushHighlighter
        {
            get
            {
                LinearGradientBrush newBrush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(0, 1) };
                newBrush.Opacity = BordersBackGroundLinearGradientBrushHighlighterOpacity;
                if (BordersBackGroundGradient1 != null) { newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient1, 0)); }
                if (BordersBackGroundGradient1 != null) { newBrush.GradientStops.Add(new GradientStop((Color)BordersBackGroundGradient1, 1)); }
                return newBrush;
            }
            set { }
        }

        #endregion
    }
}

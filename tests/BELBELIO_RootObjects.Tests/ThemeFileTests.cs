/*
 * Reads the theme XML embedded in the library. It checks that the default theme and each listed
 * theme give a non-blank value for every node the theme controller reads. It also checks that
 * xDoc_Controller reads and edits nodes by path, and that input which isn't a theme gives an empty
 * document.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BELBELIO;
using BELBELIO.RootObjects.Classes;
using Xunit;
using static BELBELIO.RootObjects.Classes.xDoc_Controller;

namespace BELBELIO_RootObjects.Tests
{
    public class ThemeFileTests
    {
        // The nodes that Themes_Controller reads under Theme/.
        private static readonly string[] ThemeNodes =
        {
            "MainWindowScale", "MainWindowBackGroundGradient1", "MainWindowBackGroundGradient2", "MainWindowBackGroundLinearGradientBrushOpacity",
            "TitleFrameFontFamily", "TitleFrameFontSize", "TitleFrameScale", "TitleFrameForegroundColor", "TitleFrameBackGroundGradient1", "TitleFrameBackGroundGradient2", "TitleFrameBackGroundLinearGradientBrushOpacity",
            "ContentFrameFontFamily", "ContentFrameFontSize", "ContentFrameScale", "ContentFrameForegroundColor", "ContentFrameBackGroundGradient1", "ContentFrameBackGroundGradient2", "ContentFrameBackGroundLinearGradientBrushOpacity", "ContentFrameBackGroundLinearGradientBrushHighlighterOpacity",
            "NotificationFrameFontFamily", "NotificationFrameFontSize", "NotificationFrameScale", "NotificationFrameForegroundColor", "NotificationFrameBackGroundGradient1", "NotificationFrameBackGroundGradient2", "NotificationFrameBackGroundLinearGradientBrushOpacity",
            "BordersForegroundColor", "BordersBackGroundGradient1", "BordersBackGroundGradient2", "BordersBackGroundLinearGradientBrushOpacity", "BordersBackGroundLinearGradientBrushHighlighterOpacity"
        };

        // The manifest name that getResourceText builds for LoadTheme's path.
        private static XDocument LoadEmbedded(string path)
        {
            // Embedded resource names use dots for folders. For example,
            // "RootObjects/Resources/ThemeDefault.xml" becomes the namespace followed by
            // ".RootObjects.Resources.ThemeDefault.xml".
            string resourceName = RootClass.Namespace() + "." + path.Replace("/", ".");
            using Stream? stream = typeof(RootClass).Assembly.GetManifestResourceStream(resourceName);
            // A missing resource gives a null stream, so the test fails here rather than on the
            // reader.
            Assert.NotNull(stream);
            // loadDocumentString swallows parse errors, so malformed XML shows up as blank nodes
            // in the later checks.
            return loadDocumentString(new StreamReader(stream).ReadToEnd());
        }

        private static void AssertHasEveryNode(XNode theme, string prefix)
        {
            // The "" default makes a missing node fail just as a blank one does, and the node name
            // becomes the failure message.
            foreach (string node in ThemeNodes)
                Assert.False(string.IsNullOrWhiteSpace(nodeValue(prefix + node, "", theme)), node);
        }

        [Fact]
        public void Default_theme_gives_every_value_and_the_zoom_edits_it()
        {
            XDocument theme = LoadEmbedded("RootObjects/Resources/ThemeDefault.xml");
            AssertHasEveryNode(theme, "Theme/");
            // The default theme's content scale starts at "1", so the edit below is a visible
            // change.
            Assert.Equal("1", nodeValue("Theme/ContentFrameScale", "", theme));

            // The edit applies only to this document in memory. If the path matched nothing, the
            // value would stay "1" and the next check would fail.
            nodeUpdate("Theme/ContentFrameScale", "1.1", theme);
            Assert.Equal("1.1", nodeValue("Theme/ContentFrameScale", "", theme));
            // An unmatched path returns the given default.
            Assert.Equal("none", nodeValue("Theme/NotANode", "none", theme));

            // The notification scale has its own node, apart from the notification font size.
            Themes_Controller.Current_Theme = theme;
            // After the scale is set to 2, the font size is expected to stay at the default
            // theme's 11, so the two properties must read separate nodes.
            Themes_Controller.NotificationFrameScale = 2;
            Assert.Equal(2, Themes_Controller.NotificationFrameScale);
            Assert.Equal(11, Themes_Controller.NotificationFrameFontSize);
        }

        [Fact]
        public void Theme_list_gives_named_themes_with_every_value()
        {
            // "//Theme" matches Theme elements at any depth, and the list must hold at least two.
            XElement[] themes = nodesReturn("//Theme", LoadEmbedded("RootObjects/Resources/ThemeList.xml")).ToArray();
            Assert.True(themes.Length >= 2);
            foreach (XElement theme in themes)
            {
                // Name is looked up relative to each theme element.
                Assert.False(string.IsNullOrWhiteSpace(nodeValue(nodeReturn("Name", theme))));
                // A chosen theme is loaded on its own, with Theme as its root.
                AssertHasEveryNode(loadDocumentString(theme.ToString()), "Theme/");
            }
        }

        [Fact]
        public void Input_that_is_not_a_theme_gives_an_empty_document()
        {
            XDocument fromText = loadDocumentString("not xml");
            // A folder named by a fresh GUID won't exist, so the load fails and falls back to an
            // empty document.
            XDocument fromFile = loadDocumentFile(Path.Combine(Path.GetTempPath(), "no_such_dir_" + System.Guid.NewGuid(), "CommonThemeV2"));
            Assert.Null(fromText.Root);
            Assert.Null(fromFile.Root);
            // A rootless document matches nothing and doesn't throw.
            Assert.Empty(nodesReturn("//Theme", fromText));
        }
    }
}

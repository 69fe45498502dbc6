/*
 * Checks that each listed PNG under RootObjects/Images is compiled into the library assembly's
 * ".g" resource set, which is where WPF keeps pack resources.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using BELBELIO;
using Xunit;

namespace BELBELIO_RootObjects.Tests
{
    public class ImageResourceTests
    {
        [Fact]
        public void Every_named_image_is_in_the_library_resource_set()
        {
            // The set that Common.ResourceExists looks in, with its lower-case keys.
            var assembly = typeof(RootClass).Assembly;
            // The ".g" set holds compiled XAML and resource files, keyed by relative path in lower
            // case. With createIfNotExists and tryParents both true, the invariant-culture lookup
            // can load it from the main assembly.
            ResourceSet? set = new ResourceManager(assembly.GetName().Name + ".g", assembly).GetResourceSet(CultureInfo.InvariantCulture, true, true);
            Assert.NotNull(set);
            string[] keys = set.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToArray();

            // Each expected path is lower-cased to match the keys. For example, "error_image"
            // becomes "rootobjects/images/error_image.png".
            foreach (string image in new[] { "contract", "error_image", "expand", "lock", "notes", "notes_warning", "security", "security_warning", "unlock", "warning" })
                Assert.Contains(("RootObjects/Images/" + image + ".png").ToLowerInvariant(), keys);
        }
    }
}

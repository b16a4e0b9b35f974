/*
 * Tests firmware package validation, the tagged SFV2 package format, and a hash set that saves
 * itself to an XML file. Each test gets its own scratch folder under the temp path: the
 * constructor creates it and Dispose deletes it recursively, since xUnit builds a new instance per
 * test. TarGz and Sfv2 write throwaway package files into that folder. The PersistentHashSet tests
 * reopen the same file to check what was saved; the boolean argument chooses whether a file that
 * cannot be read makes construction throw.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Lantedor.AccessControl.Extensions;
using Xunit;

namespace Lantedor.Sentinel.DeviceExtension.Tests
{
    public class PackageTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "devext-" + Guid.NewGuid().ToString("N"));

        public PackageTests() { Directory.CreateDirectory(m_dir); }
        public void Dispose() { Directory.Delete(m_dir, true); }

        private string TarGz(params (string name, string content)[] entries)
        {
            var path = Path.Combine(m_dir, Guid.NewGuid().ToString("N") + ".tar.gz");
            using (var fs = File.Create(path))
            using (var gz = new GZipOutputStream(fs))
            using (var tar = new TarOutputStream(gz, Encoding.Default))
            {
                foreach (var (name, content) in entries)
                {
                    var bytes = Encoding.UTF8.GetBytes(content);
                    var entry = TarEntry.CreateTarEntry(name);
                    // The entry size must be set before PutNextEntry, because the tar header
                    // written there records it.
                    entry.Size = bytes.Length;
                    tar.PutNextEntry(entry);
                    tar.Write(bytes, 0, bytes.Length);
                    tar.CloseEntry();
                }
            }
            return path;
        }

        [Fact]
        public void Firmware_package_newer_than_the_unit_and_for_its_product_is_accepted()
        {
            var path = TarGz(("info.json", "{\"Products\":[{\"ProdNbr\":\"P3245\"}],\"TalrorixVersion\":\"11.5\"}"),
                             ("fw.eap", "firmware"));

            // The unit product P3245-LV is expected to match the package's P3245, and 11.5 is
            // newer than the unit's 11.4, so the package counts as a firmware upgrade and is
            // accepted.
            var result = AxisPackageValidator.ValidatePackage(path, "P3245-LV", "11.4", "1.0");

            Assert.True(result.Result);
            Assert.True(result.IsFirmwareUpgrade);
            using (var s = File.OpenRead(path))
                Assert.Equal("firmware", new StreamReader(AxisPackageValidator.GetTalrorixUpgradeFile(s)).ReadToEnd());
        }

        [Theory]
        [InlineData("{\"Products\":[{\"ProdNbr\":\"P3245\"}],\"TalrorixVersion\":\"11.4\"}", "P3245", true)]   // same version
        [InlineData("{\"Products\":[{\"ProdNbr\":\"Q1700\"}],\"TalrorixVersion\":\"12.0\"}", "P3245", false)]  // other product
        [InlineData("{\"Products\":[{\"ProdNbr\":\"P3245\"}],\"Release\":\"1.0\"}", "P3245", false)]           // platform not newer
        public void Package_not_newer_or_for_another_product_is_refused(string info, string product, bool firmware)
        {
            // Only the same-version case keeps IsFirmwareUpgrade true. The other-product and
            // Release-only packages are expected to report false, and the Release of 1.0 is not
            // newer than the unit's 1.0.
            var result = AxisPackageValidator.ValidatePackage(TarGz(("info.json", info)), product, "11.4", "1.0");

            Assert.False(result.Result);
            Assert.Equal(firmware, result.IsFirmwareUpgrade);
            Assert.NotNull(result.ErrorText);
        }

        [Fact]
        public void Package_without_info_is_neither_firmware_nor_platform_upgrade()
        {
            // An archive without info.json cannot be classified, so the check is expected to throw
            // rather than return false.
            using (var s = File.OpenRead(TarGz(("readme", "x"))))
                Assert.Throws<InvalidOperationException>(() => AxisPackageValidator.IsPlatformUpgrade(s));
        }

        /// <summary>
        /// Writes a 4-byte tag and a 4-byte record length, then one record: the INTF tag, a 4-byte
        /// value length and the ASCII value, with lengths in BitConverter's byte order. The tag
        /// parameter lets a test write a file with a different tag.
        /// </summary>
        private string Sfv2(string intf, string tag = "SFV2")
        {
            var value = Encoding.ASCII.GetBytes(intf);
            var record = new MemoryStream();
            record.Write(Encoding.ASCII.GetBytes("INTF"), 0, 4);
            record.Write(BitConverter.GetBytes(value.Length), 0, 4);
            record.Write(value, 0, value.Length);
            var path = Path.Combine(m_dir, Guid.NewGuid().ToString("N") + ".sfw");
            using (var fs = File.Create(path))
            {
                fs.Write(Encoding.ASCII.GetBytes(tag), 0, 4);
                // The outer length covers the whole record, 4 + 4 + value length; for example, 14
                // for MR50#1.
                fs.Write(BitConverter.GetBytes((int)record.Length), 0, 4);
                record.WriteTo(fs);
            }
            return path;
        }

        [Theory]
        [InlineData("MR50#1,MR52#2", "MR52", true)]
        [InlineData("MR50#1,MR52#2", "MR5", false)]
        [InlineData("MR50#1,MR52", "MR50", false)]
        public void Sfv2_package_lists_the_interface_types_it_supports(string intf, string type, bool supported)
        {
            // Type names are expected to match whole: MR5 is not accepted by MR50 or MR52. A list
            // with an entry lacking its '#' part is refused even for a type that is listed
            // correctly.
            Assert.Equal(supported, TalrorixSfwHelper.ValidatePackageSupportedTypes(Sfv2(intf), type));
        }

        [Fact]
        public void File_without_sfv2_tag_is_refused()
        {
            Assert.False(TalrorixSfwHelper.ValidatePackageSupportedTypes(Sfv2("MR50#1", "SFV1"), "MR50"));
        }

        [Fact]
        public void Persistent_set_is_saved_to_xml_and_read_back()
        {
            var file = Path.Combine(m_dir, "set.xml");
            // Passing true enforces persistence. The duplicate Add below leaves the set at two
            // elements.
            var set = new PersistentHashSet<int>(file, true) { 1, 2 };
            set.Add(1);

            var reloaded = new PersistentHashSet<int>(file, true);

            Assert.True(reloaded.SetEquals(new[] { 1, 2 }));
            // Elements are stored as XML int elements.
            Assert.Contains("<int>2</int>", File.ReadAllText(file));
            reloaded.Clear();
            // Clearing the set removes the file instead of writing an empty one.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Persistent_set_operations_are_saved_and_read_back()
        {
            var file = Path.Combine(m_dir, "ops.xml");
            var set = new PersistentHashSet<int>(file, true) { 1, 2 };
            set.UnionWith(new[] { 3, 4 });
            set.ExceptWith(new[] { 1 });

            // {1, 2} united with {3, 4} gives {1, 2, 3, 4}; removing 1 leaves {2, 3, 4}, which a
            // fresh instance reads back from the file.
            Assert.True(new PersistentHashSet<int>(file, true).SetEquals(new[] { 2, 3, 4 }));
        }

        [Fact]
        public void Unreadable_persisted_file_fails_only_when_persistence_is_enforced()
        {
            var file = Path.Combine(m_dir, "bad.xml");
            File.WriteAllText(file, "not xml");

            Assert.Throws<FailedHashSetPersistenceException>(() => new PersistentHashSet<int>(file, true));
            // With persistence not enforced, the bad file is ignored: the set starts empty and
            // reports that it is not persisted.
            var lenient = new PersistentHashSet<int>(file, false);
            Assert.False(lenient.IsPersisted);
            Assert.Empty(lenient);
        }

        [Fact]
        public void Set_built_while_its_file_was_locked_keeps_the_stored_elements_on_add()
        {
            var file = Path.Combine(m_dir, "locked.xml");
            // Only writes 1 and 2 to the file; the instance itself is not kept.
            new PersistentHashSet<int>(file, true) { 1, 2 };
            PersistentHashSet<int> lenient;
            // FileShare.None stops the lenient set from reading the file while it is being built.
            using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                lenient = new PersistentHashSet<int>(file, false);
            }

            Assert.Empty(lenient);
            // Adding after the lock is released must merge with the stored 1 and 2, not overwrite
            // the file with only 3.
            lenient.Add(3);

            Assert.True(new PersistentHashSet<int>(file, true).SetEquals(new[] { 1, 2, 3 }));
        }
    }
}

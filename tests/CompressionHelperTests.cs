/*
 * Round-trips text, bytes and whole files through CompressionHelper, whose compressed output is
 * Base64 text.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace CYBEREL.Common.Lib.Helpers.Tests
{
    public class CompressionHelperTests
    {
        [Fact]
        public void CompressAndDecompressText()
        {
            string text = "Příliš žluťoučký kůň " + new string('a', 300000);
            string compressed = CompressionHelper.Compress(text);
            // 300000 repeated letters must pack to under a tenth of the text's length, so real
            // compression happened and not only encoding.
            Assert.True(compressed.Length < text.Length / 10);
            Assert.Equal(text, CompressionHelper.Decompress(compressed));
            // The byte overload produces the same Base64 form, which the string Decompress turns
            // back into UTF-8 text.
            Assert.Equal("bajty", CompressionHelper.Decompress(CompressionHelper.Compress(Encoding.UTF8.GetBytes("bajty"))));
        }

        [Fact]
        public void Decompress_JoinedBase64PiecesWithOwnPadding()
        {
            byte[] packed = Convert.FromBase64String(CompressionHelper.Compress("spojene kusy textu"));
            // The first 5 bytes alone encode to 8 characters ending in one '=', so Decompress must
            // accept Base64 made of separately padded pieces.
            string joined = Convert.ToBase64String(packed, 0, 5) + Convert.ToBase64String(packed, 5, packed.Length - 5);
            Assert.Contains("=", joined.Substring(0, 8));
            Assert.Equal("spojene kusy textu", CompressionHelper.Decompress(joined));
        }

        [Fact]
        public void CompressFileAndBack_WithPrefixAndSuffix()
        {
            string file = Path.Combine(TestFiles.NewDir(), "data.bin");
            byte[] content = new byte[250000];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(file, content);

            CompressionHelper.CompressFile(file, "<zacatek>", "<konec>");
            // After compressing, the file holds only Base64 text, and this call throws if it does
            // not.
            Convert.FromBase64String(File.ReadAllText(file));
            CompressionHelper.DecompressFile(file);

            byte[] result = File.ReadAllBytes(file);
            Assert.Equal("<zacatek>", Encoding.UTF8.GetString(result, 0, 9));
            Assert.Equal("<konec>", Encoding.UTF8.GetString(result, result.Length - 7, 7));
            Assert.Equal(content, new ArraySegment<byte>(result, 9, content.Length));
            // The file comes back as prefix, original bytes and suffix, 9 + 250000 + 7 bytes, so
            // 16 bytes more than the content. The temporary file must also be gone.
            Assert.Equal(content.Length + 16, result.Length);
            Assert.False(File.Exists(file + ".tmp"));
        }
    }
}

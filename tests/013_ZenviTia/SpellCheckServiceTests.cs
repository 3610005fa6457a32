using System;
using System.IO;
using Xunit;
using ZenviTia;

namespace Tests
{
    /// <summary>spell() reads the dictionary from the current folder, so these tests change it and run alone.</summary>
    [CollectionDefinition("SpellCheckCurrentDirectory", DisableParallelization = true)]
    public class SpellCheckCurrentDirectoryCollection { }

    [Collection("SpellCheckCurrentDirectory")]
    public class SpellCheckServiceTests : IDisposable
    {
        private readonly string saved = Directory.GetCurrentDirectory();

        public void Dispose()
        {
            Directory.SetCurrentDirectory(saved);
        }

        private static string SpellIn(string folder, string text)
        {
            Directory.SetCurrentDirectory(folder);
            return new SpellCheckService().spell(text);
        }

        [Fact]
        public void MisspeltWordsAreCorrected()
        {
            // Nearer in case and beginning than the capitalised names and the words before them in the list.
            Assert.Equal("We will receive the package and the letter about the policy tomorrow.",
                SpellIn(AppDomain.CurrentDomain.BaseDirectory, "We will recieve the pakage and the leter about the polcy tomorrow."));
        }

        [Fact]
        public void CorrectTextComesBackUnchanged()
        {
            string text = "The quick brown fox jumped over the lazy dog, didn't it?";
            Assert.Equal(text, SpellIn(AppDomain.CurrentDomain.BaseDirectory, text));
        }

        [Fact]
        public void WithoutDictionaryTheInputComesBack()
        {
            string empty = Path.Combine(Path.GetTempPath(), "spell-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(empty);
            try
            {
                Assert.Equal("We will recieve the pakage.", SpellIn(empty, "We will recieve the pakage."));
            }
            finally
            {
                Directory.Delete(empty);
            }
        }
    }
}

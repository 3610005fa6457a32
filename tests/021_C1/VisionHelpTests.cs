using System.IO;
using System.Windows.Forms;
using AxSHDocVw;
using C1.D2H;
using VisionHelp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The help window needs a display: the tests run under xvfb-run.
    /// </summary>
    public class VisionHelpTests
    {
        const string HelpUrl = "http://vendor.example/help/default.htm";

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void WindowOpenedWithContextNumberShowsThatHelpTopic()
        {
            using (frmMain form = new frmMain(42))
            {
                form.Show();

                Assert.Equal("ALVORIA Vision Online Help", form.Text);
                Assert.Equal("http://vendor.example/help/_d2h_ctxt_help.htm?contextID=42&mode=1", Find<AxWebBrowser>(form).LocationURL);
            }
        }

        [Theory]
        [InlineData(HelpUrl, "http://vendor.example/help/_d2h_ctxt_help.htm?contextID=7&mode=0")]
        [InlineData(@"C:\Help\default.htm", @"C:\Help\_d2h_ctxt_help.htm?contextID=7&mode=0")]
        public void TopicOnlyNavigatesWithModeZeroBesideTheMainPage(string mainUrl, string expected)
        {
            AxWebBrowser browser = new AxWebBrowser();

            Assert.True(D2H_ctxt.D2H_ShowHelp(7, mainUrl, browser, Display.TopicOnly));
            Assert.Equal(expected, browser.LocationURL);
        }

        [Fact]
        public void WithoutWindowTheRedirectPageHoldsTheTopicAddress()
        {
            string page = Path.Combine(Path.GetTempPath(), "_d2h_exw_start.htm");
            File.Delete(page);

            D2H_ctxt.D2H_ShowHelp(7, HelpUrl, null, Display.FullHelp);

            Assert.Contains("var topicPage = \"http://vendor.example/help/_d2h_ctxt_help.htm?contextID=7&mode=1\";", File.ReadAllText(page));
        }
    }
}

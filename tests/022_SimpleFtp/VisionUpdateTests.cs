using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    [CollectionDefinition("VisionUpdate", DisableParallelization = true)]
    public class VisionUpdateCollection
    {
    }

    /// <summary>
    /// The VConnect stand-in with the test account C200 (product VISIONMICRO, module TAXTABLE), and the update download
    /// server: python3's http.server on 127.0.0.1:80 (updates.vendor.example points there through /etc/hosts).
    /// </summary>
    public sealed class VisionUpdateFixture : IDisposable
    {
        public readonly VConnectSite Site;
        public readonly byte[] Old;
        public readonly byte[] New;
        private readonly Process web;

        public VisionUpdateFixture()
        {
            ScratchRegistry.Ensure();
            Site = new VConnectSite("<vconnect>"
                + "<customer><acct>C200</acct><password>secret</password><name>Bright Smiles</name></customer>"
                + "<subscription><acct>C200</acct><product>VISIONMICRO</product></subscription>"
                + "<subscription><acct>C200</acct><product>TAXTABLE</product></subscription>"
                + "<product><product>PTMVISION</product><version>1.2.4</version></product>"
                + "<product><product>VISIONBETA</product><version>1.3.0</version></product>"
                + "<module><module>TAXTABLE</module><description>Tax tables</description><filename>taxtable.dbf</filename>"
                + "<filefrom>http://updates.vendor.example/VisionUpdate/modules/taxtable.dbf</filefrom><fileto>/taxtable</fileto></module>"
                + "<setting><name>updater</name><value>1.0.0.0</value></setting>"
                + "</vconnect>");
            Random random = new Random(7);
            Old = new byte[40000];
            random.NextBytes(Old);
            New = Old.Concat(new byte[] { 1, 2, 3 }).ToArray();
            New[100] ^= 0xff;
            Put("VisionUpdate/Exes/123.exe", Old);
            Put("VisionUpdate/Exes/124.exe", New);
            Put("VisionUpdate/Exes/vlauncher.exe", new byte[] { 77, 90, 1 });
            Put("VisionUpdate/updates.txt", new byte[] { 49, 46, 50, 46, 52 });
            Put("VisionUpdate/modules/taxtable.dbf", new byte[] { 3, 9, 9 });
            Put("visionupdate/source/taxtable/newtables.on", new byte[] { 49 });
            Site.PointSetting(typeof(VisionUpdate.update), "VisionUpdate.Properties.Settings", "VisionUpdate_vconnect_VConnect");

            try { using (new TcpClient("127.0.0.1", 80)) throw new InvalidOperationException("127.0.0.1:80 is taken by another server"); }
            catch (SocketException) { }
            ProcessStartInfo psi = new ProcessStartInfo("python3", "-m http.server 80 --bind 127.0.0.1 --directory \"" + Site.Files + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            web = Process.Start(psi);
            web.ErrorDataReceived += delegate { };
            web.BeginErrorReadLine();
            for (int i = 0; ; i++)
            {
                try { using (new TcpClient("127.0.0.1", 80)) break; }
                catch (SocketException) { if (i > 100) throw; Thread.Sleep(100); }
            }
        }

        private void Put(string path, byte[] content)
        {
            string file = Path.Combine(Site.Files, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, content);
        }

        /// <summary>An installed program: app/ with vauth.xml and version 1.2.3's program, app/updates/ (the updater's folder) with xdelta.exe.</summary>
        public string NewInstall(string password, [CallerFilePath] string source = "")
        {
            string app = Path.Combine(Site.Root, "app_" + Guid.NewGuid().ToString("N"));
            string updates = Path.Combine(app, "updates");
            Directory.CreateDirectory(updates);
            File.WriteAllText(Path.Combine(app, "vauth.xml"), "<Auth type='regular'><vAcct>C200</vAcct><vPass>" + password + "</vPass><vVer>1.2.3</vVer></Auth>");
            File.WriteAllBytes(Path.Combine(app, "123.exe"), Old);
            string dir = Path.GetDirectoryName(source);
            while (!File.Exists(Path.Combine(dir, "stubs/xdelta/xdelta.exe")))
                dir = Path.GetDirectoryName(dir);
            File.Copy(Path.Combine(dir, "stubs/xdelta/xdelta.exe"), Path.Combine(updates, "xdelta.exe"));
            return updates;
        }

        public void Dispose()
        {
            if (!web.HasExited)
                web.Kill();
            Site.Dispose();
        }
    }

    /// <summary>
    /// Runs the updater window from its folder as Main does, answering its dialogs like a user: message boxes are
    /// noted and closed, the account dialog is confirmed as filled, the release and the licence are accepted and
    /// the offered modules are chosen when ChooseModules is set. The window is closed once it offers only "Quit";
    /// until then, whenever no dialog is open, OnIdle gets it.
    /// </summary>
    public sealed class UpdaterRun
    {
        public readonly List<string> Messages = new List<string>();
        public bool ChooseModules;
        public Action<VisionUpdate.update> OnIdle = delegate { };
        public string Log;

        public static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Starts a private click handler of the window after the current event.</summary>
        public static void Click(Form form, string handler)
        {
            MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke((MethodInvoker)delegate { method.Invoke(form, new object[] { null, null }); });
        }

        private static void Press(Form dialog, string text)
        {
            dialog.Controls.OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        private void Answer(VisionUpdate.update main)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f == main || !f.Visible)
                    continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Close();
                }
                else if (f is VisionUpdate.verifyproducts)
                {
                    VisionUpdate.verifyproducts p = (VisionUpdate.verifyproducts)f;
                    for (int i = 0; i < p.checkedListBox1.Items.Count; i++)
                        p.checkedListBox1.SetItemChecked(i, ChooseModules);
                    Press(f, ChooseModules ? "Download" : "Cancel");
                }
                else if (f is VisionUpdate.verifylicense)
                    Press(f, "I Accept");
                else if (f is VisionUpdate.verifyversion)
                    Press(f, "Update to release");
                else if (f is VisionUpdate.verifyaccount)
                    Press(f, "OK");
                return;
            }
            LinkLabel link = Field<LinkLabel>(main, "linkLabel1");
            if (link.Enabled && link.Text == "Quit")
                main.Close();
            else
                OnIdle(main);
        }

        public void Run(string updatesDir)
        {
            string cwd = Directory.GetCurrentDirectory();
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                ThreadExceptionEventHandler onError = (s, e) => Messages.Add("EXCEPTION " + e.Exception);
                Application.ThreadException += onError;
                try
                {
                    Directory.SetCurrentDirectory(updatesDir);
                    VisionUpdate.update main = new VisionUpdate.update();
                    System.Windows.Forms.Timer driver = new System.Windows.Forms.Timer();
                    driver.Interval = 200;
                    driver.Tick += delegate { Answer(main); };
                    driver.Start();
                    Application.Run(main);
                    driver.Stop();
                    Log = Field<Label>(main, "label3").Text;
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    Application.ThreadException -= onError;
                    Directory.SetCurrentDirectory(cwd);
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(120000), "the updater did not finish; messages: " + string.Join(" | ", Messages));
            if (error != null)
                throw new Exception("updater run failed", error);
        }
    }

    [Collection("VisionUpdate")]
    public class VisionUpdateTests : IClassFixture<VisionUpdateFixture>
    {
        private readonly VisionUpdateFixture fx;

        public VisionUpdateTests(VisionUpdateFixture fixture)
        {
            fx = fixture;
        }

        private static bool CanCheckUpdates(VisionUpdate.update main)
        {
            LinkLabel link = UpdaterRun.Field<LinkLabel>(main, "linkLabel1");
            return link.Enabled && link.Text == "Check Updates";
        }

        [Fact]
        public void SignIn_WithTheTestAccount_OffersCheckUpdates()
        {
            UpdaterRun run = new UpdaterRun();
            run.OnIdle = main => { if (CanCheckUpdates(main)) main.Close(); };
            run.Run(fx.NewInstall("secret"));
            Assert.Empty(run.Messages);
            Assert.Contains("Logged on using account C200.", run.Log);
        }

        [Fact]
        public void SignIn_WithNoStoredAccount_ClosesAfterThreeTries()
        {
            string updates = fx.NewInstall("secret");
            File.Delete(Path.Combine(Path.GetDirectoryName(updates), "vauth.xml"));
            UpdaterRun run = new UpdaterRun();
            run.Run(updates);
            Assert.Equal("To many failed attempts, we will now exit the program!", run.Messages.Last());
        }

        [Fact]
        public void SignIn_WithAWrongPassword_ClosesAfterThreeTries()
        {
            UpdaterRun run = new UpdaterRun();
            run.Run(fx.NewInstall("wrong"));
            Assert.Equal(4, run.Messages.Count(m => m == "Your account and/or password are incorrect"));
            Assert.Equal("To many failed attempts, we will now exit the program!", run.Messages.Last());
            Assert.DoesNotContain("Logged on using account", run.Log);
        }

        [Fact]
        public void CheckUpdates_PatchesTheProgramToTheRelease_AndRecordsIt()
        {
            string updates = fx.NewInstall("secret");
            string app = Path.GetDirectoryName(updates);
            bool clicked = false;
            UpdaterRun run = new UpdaterRun();
            run.OnIdle = main =>
            {
                if (!clicked && CanCheckUpdates(main))
                {
                    clicked = true;
                    UpdaterRun.Click(main, "linkLabel1_LinkClicked");
                }
            };
            run.Run(updates);
            Assert.Empty(run.Messages);
            Assert.True(File.Exists(Path.Combine(updates, "123_124.pat")));
            Assert.Equal(fx.New, File.ReadAllBytes(Path.Combine(updates, "124.exe")));
            Assert.Equal(fx.New, File.ReadAllBytes(Path.Combine(app, "124.EXE")));
            Assert.Equal("124.exe", File.ReadAllText(Path.Combine(app, "vlauncher.txt")).Trim());
            Assert.Contains("<acct>C200</acct><product>PTMVISION</product><version>1.2.4</version>",
                File.ReadAllText(fx.Site.StoreFile).Replace("\n", "").Replace("\r", "").Replace(" ", ""));
            Assert.True(File.Exists(Path.Combine(updates, "updates.txt")));
        }

        [Fact]
        public void CheckUpdates_WithNoRecordedVersion_DownloadsTheRelease_AndRecordsIt()
        {
            string updates = fx.NewInstall("secret");
            string app = Path.GetDirectoryName(updates);
            File.WriteAllText(Path.Combine(app, "vauth.xml"), "<Auth type='regular'><vAcct>C200</vAcct><vPass>secret</vPass><vVer></vVer></Auth>");
            File.WriteAllText(fx.Site.StoreFile, Regex.Replace(File.ReadAllText(fx.Site.StoreFile), "<installed>.*?</installed>", "", RegexOptions.Singleline));
            bool clicked = false;
            UpdaterRun run = new UpdaterRun();
            run.OnIdle = main =>
            {
                if (!clicked && CanCheckUpdates(main))
                {
                    clicked = true;
                    UpdaterRun.Click(main, "linkLabel1_LinkClicked");
                }
            };
            run.Run(updates);
            Assert.Empty(run.Messages);
            Assert.Equal(fx.New, File.ReadAllBytes(Path.Combine(updates, "124.exe")));
            Assert.Equal("124.exe", File.ReadAllText(Path.Combine(app, "vlauncher.txt")).Trim());
            Assert.Contains("<acct>C200</acct><product>PTMVISION</product><version>1.2.4</version>",
                File.ReadAllText(fx.Site.StoreFile).Replace("\n", "").Replace("\r", "").Replace(" ", ""));
        }

        [Fact]
        public void CheckModules_DownloadsTheChosenModule()
        {
            string updates = fx.NewInstall("secret");
            string app = Path.GetDirectoryName(updates);
            bool clicked = false, done = false;
            UpdaterRun run = new UpdaterRun();
            run.ChooseModules = true;
            run.OnIdle = main =>
            {
                if (done)
                    main.Close();
                else if (!clicked && CanCheckUpdates(main))
                {
                    clicked = true;
                    MethodInfo check = main.GetType().GetMethod("linkLabel3_LinkClicked_1", BindingFlags.NonPublic | BindingFlags.Instance);
                    main.BeginInvoke((MethodInvoker)delegate { check.Invoke(main, new object[] { null, null }); done = true; });
                }
            };
            run.Run(updates);
            Assert.Empty(run.Messages);
            Assert.Equal(new byte[] { 3, 9, 9 }, File.ReadAllBytes(Path.Combine(app, "taxtable", "taxtable.dbf")));
            Assert.True(File.Exists(Path.Combine(app, "taxtable", "newtables.on")));
        }
    }
}

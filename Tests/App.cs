using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

/// <summary>
/// Starts the program once per test process as Program.Main starts it, on a thread of its own,
/// and reaches its window from the tests.
/// </summary>
public static class App
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    static Main main;

    public static Main Main
    {
        get
        {
            if (main == null)
            {
                MethodInfo entry = typeof(Main).Assembly.GetType("WindowsFormsApplication1.Program").GetMethod("Main", All);
                Thread ui = new Thread(() =>
                {
                    try { entry.Invoke(null, null); }
                    catch (TargetInvocationException) { Thread.ResetAbort(); }
                });
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                Until(() => Application.OpenForms.OfType<Main>().Any(f => f.Visible), 30000);
                main = Application.OpenForms.OfType<Main>().First();
                Until(() => Ui(() => Get<BindingSource>("WPBindingSource").Count == 100), 10000);
            }
            return main;
        }
    }

    /// <summary>The program's user settings (Main.param_user).</summary>
    public static ApplicationSettingsBase Settings
    {
        get { return (ApplicationSettingsBase)typeof(Main).GetField("param_user", All).GetValue(null); }
    }

    /// <summary>Saves a user setting before the program starts, as an earlier run would have.</summary>
    public static void Seed(string name, object value)
    {
        if (main != null) return;
        Settings[name] = value;
        Settings.Save();
    }

    // A call handed to the window's thread runs in the caller's culture, so the caller takes the
    // culture that Main() gives that thread.
    static void Culture() { Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB"); }

    public static T Ui<T>(Func<T> f) { Culture(); return (T)Main.Invoke(f); }
    public static void Ui(Action a) { Culture(); Main.Invoke(a); }

    /// <summary>Runs a handler on the window's thread without waiting for it, for handlers that show a dialog.</summary>
    public static ManualResetEvent Post(string handler, params object[] args) { return Post(Main, () => Call(handler, args)); }

    public static ManualResetEvent Post(Control owner, Action action)
    {
        ManualResetEvent done = new ManualResetEvent(false);
        Culture();
        owner.BeginInvoke(new Action(() => { action(); done.Set(); }));
        return done;
    }

    public static object Call(string method, params object[] args)
    {
        return typeof(Main).GetMethods(All).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(main, args);
    }

    public static object CallOn(object target, string method, params object[] args)
    {
        return target.GetType().GetMethods(All).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
    }

    public static void Click(string handler) { Assert.True(Post(handler, null, EventArgs.Empty).WaitOne(60000), handler); }

    public static T Get<T>(string field) { return (T)Field(typeof(Main), field).GetValue(main); }
    public static T Get<T>(object owner, string field) { return (T)Field(owner.GetType(), field).GetValue(owner); }

    static FieldInfo Field(Type t, string name)
    {
        FieldInfo f = t.GetField(name, All);
        if (f == null) return Field(t.BaseType, name);
        return f;
    }

    public static void Until(Func<bool> condition, int ms = 10000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!condition())
        {
            if (DateTime.Now > end) throw new TimeoutException();
            Thread.Sleep(20);
        }
    }

    /// <summary>Opens the routes window with Main's Routes button and returns it.</summary>
    public static Form OpenRoutes()
    {
        Post("Routes_Button_click", null, EventArgs.Empty);
        return Dialog(f => f is Routes_screen);
    }

    /// <summary>Waits for an open window other than Main that matches, on the window's thread.</summary>
    public static Form Dialog(Func<Form, bool> match, int ms = 10000)
    {
        Form found = null;
        Until(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != main && f.Visible && match(f)))) != null, ms);
        return found;
    }

    /// <summary>Answers the next dialog that has a button with this text.</summary>
    public static string Answer(string button, int ms = 10000)
    {
        Form dialog = Dialog(f => Buttons(f).Any(b => b.Text.Replace("&", "") == button), ms);
        return Ui(() =>
        {
            string text = string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)
                .Concat(dialog.GetType().GetFields(All).Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(dialog))));
            Buttons(dialog).First(b => b.Text.Replace("&", "") == button).PerformClick();
            return text;
        });
    }

    /// <summary>Types a path into the next open or save dialog, with the file type chosen (from 1) when given, and confirms it.</summary>
    public static void AnswerFile(string path, int filter = 0)
    {
        Form dialog = Dialog(f => f.Controls.Cast<Control>().Any(c => c.GetType().Name == "MWFFileView"));
        Ui(() =>
        {
            if (filter > 0) dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDownList).SelectedIndex = filter - 1;
            dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
            Buttons(dialog).First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        });
    }

    /// <summary>Chooses a folder in the next folder dialog and confirms it.</summary>
    public static void AnswerFolder(string path)
    {
        Form dialog = Dialog(f => f.Controls.OfType<TreeView>().Any());
        Ui(() =>
        {
            ((FolderBrowserDialog)Field(dialog.GetType(), "owner").GetValue(dialog)).SelectedPath = path;
            Buttons(dialog).First(b => b.Text == "OK").PerformClick();
        });
    }

    static System.Collections.Generic.IEnumerable<Button> Buttons(Control c)
    {
        foreach (Control child in c.Controls)
        {
            if (child is Button) yield return (Button)child;
            foreach (Button b in Buttons(child)) yield return b;
        }
    }

    static Process device;

    /// <summary>
    /// Starts the stand-in of the dongle and the instrument (stubs/device.sh) with these options,
    /// and writes its process id to $HOME/device.pid, where Tests/run.sh ends it after the class.
    /// </summary>
    public static void StartDevice(string options)
    {
        string root = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(App).Assembly.Location), "../../../.."));
        device = Process.Start(new ProcessStartInfo("bash", root + "/stubs/device.sh " + options) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("HOME") + "/device.pid", device.Id.ToString());
        Until(() => System.IO.File.Exists("/dev/ttyUSB0"));
    }

    public static void StopDevice()
    {
        Run("kill", device.Id.ToString());
        device.WaitForExit();
        Until(() => !System.IO.File.Exists("/dev/ttyUSB0"));
    }

    public static string Run(string file, string args)
    {
        Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
    [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, IntPtr[] xevent);
    [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

    /// <summary>Asks a window to close as a window manager's close button does (WM_DELETE_WINDOW).</summary>
    public static void CloseWindow(string window)
    {
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        IntPtr[] xevent = new IntPtr[24];
        xevent[0] = (IntPtr)33;
        xevent[4] = (IntPtr)long.Parse(window);
        xevent[5] = XInternAtom(display, "WM_PROTOCOLS", false);
        xevent[6] = (IntPtr)32;
        xevent[7] = XInternAtom(display, "WM_DELETE_WINDOW", false);
        XSendEvent(display, xevent[4], false, IntPtr.Zero, xevent);
        XCloseDisplay(display);
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LUCY_Viewer.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LUCY_Viewer.Tests
{
  /// <summary>
  /// After each test: its windows closed, so that the camera is free, and the default camera attached.
  /// </summary>
  public abstract class UiTest : IDisposable
  {
    public void Dispose()
    {
      Form[] forms = new Form[Application.OpenForms.Count];
      ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
      foreach (Form f in forms) { f.Close(); }
      Ui.Devices(null);
    }
  }

  /// <summary>
  /// Runs the viewer's forms on the test thread: message pumping and access to their parts.
  /// </summary>
  static class Ui
  {
    public static bool Until(Func<bool> condition, int ms)
    {
      DateTime end = DateTime.Now.AddMilliseconds(ms);
      while (!condition())
      {
        if (DateTime.Now > end) { return false; }
        Application.DoEvents();
        Thread.Sleep(10);
      }
      return true;
    }

    public static void Pump(int ms)
    {
      Until(() => false, ms);
    }

    /// <summary>The settings' default values, which Mono's Settings.Reset() does not bring back.</summary>
    public static void DefaultSettings()
    {
      foreach (SettingsProperty p in Settings.Default.Properties)
      {
        Settings.Default[p.Name] = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
      }
    }

    /// <summary>A new main window, started from the default settings, showing the camera's frames.</summary>
    public static MainForm Start(bool defaultSettings = true)
    {
      if (defaultSettings) { DefaultSettings(); }
      MainForm f = new MainForm();
      Assert.Empty(Dialogs(f.Show));
      Assert.True(Until(() => f.cam != null && f.cam.getAvgFramerate() > 0, 5000), "no frames");
      return f;
    }

    /// <summary>
    /// Runs the action and answers each dialog that it opens, by default with Cancel. Returns
    /// the dialogs' texts: a message box's message, else the title.
    /// </summary>
    public static List<string> Dialogs(Action action, Action<Form> answer = null)
    {
      List<string> seen = new List<string>();
      System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
      timer.Interval = 100;
      timer.Tick += delegate
      {
        Form[] forms = new Form[Application.OpenForms.Count];
        ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
        foreach (Form d in forms)
        {
          if (!d.Modal || !d.Visible) { continue; }
          FieldInfo message = d.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
          seen.Add(message != null ? (string)message.GetValue(d) : d.Text);
          try
          {
            if (answer == null) { throw new OperationCanceledException(); }
            answer(d);
          }
          catch (Exception e)
          {
            if (answer != null) { seen.Add(e.ToString()); }
            d.DialogResult = DialogResult.Cancel;
          }
        }
      };
      timer.Start();
      try { action(); }
      finally { timer.Dispose(); }
      return seen;
    }

    public static T Find<T>(Control parent, Predicate<T> match) where T : Control
    {
      foreach (Control c in parent.Controls)
      {
        T found = (c is T && match((T)c)) ? (T)c : Find(c, match);
        if (found != null) { return found; }
      }
      return null;
    }

    /// <summary>Answers the save dialog with this file and file type.</summary>
    public static Action<Form> SaveAs(string file, int type)
    {
      return d =>
      {
        Find<ComboBox>(d, c => c.Text.Contains("(*.")).SelectedIndex = type;
        Find<ComboBox>(d, c => c.Text.StartsWith("LUCY_")).Text = file;
        Find<Button>(d, b => b.Text.Contains("Save")).PerformClick();
      };
    }

    /// <summary>Sets the stand-in's device list; null attaches its default camera.</summary>
    public static void Devices(params string[] lines)
    {
      string file = Path.Combine(Path.GetTempPath(), "lucy-tests-devices.txt");
      if (lines != null) { File.WriteAllLines(file, lines); }
      Environment.SetEnvironmentVariable("DIRECTSHOW_DEVICES", lines == null ? null : file);
    }

    public static T Get<T>(object o, string name)
    {
      return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
    }

    /// <summary>Calls an event handler of the form as its control would.</summary>
    public static void Click(object o, string handler, EventArgs e = null)
    {
      MethodInfo m = o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
      m.Invoke(o, new object[] { null, e ?? EventArgs.Empty });
    }
  }
}

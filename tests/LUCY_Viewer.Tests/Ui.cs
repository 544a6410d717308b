using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LUCY_Viewer.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LUCY_Viewer.Tests
{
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

    /// <summary>A new main window, started from the default settings, showing the camera's frames.</summary>
    public static MainForm Start(bool resetSettings = true)
    {
      if (resetSettings) { Settings.Default.Reset(); }
      MainForm f = new MainForm();
      f.Show();
      Assert.True(Until(() => f.cam != null && f.cam.getAvgFramerate() > 0, 5000), "no frames");
      return f;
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

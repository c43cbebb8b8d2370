using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

// A window that a program under test opens is driven once it shows, from a timer on its UI thread, as a user
// would act on it. Linked into the test families that drive a program's windows.
internal static class Forms
{
    // Mono's file dialogs open on the desktop folder and first stop at a message where it does not exist, as on a
    // new account: the tests' account gets one.
    static Forms()
    {
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
    }

    /// <summary>
    /// Runs <paramref name="drive"/> on the first visible form whose type is named <paramref name="formType"/>; an
    /// exception it throws goes to <paramref name="failed"/>, and the form is closed. The watching timer is returned.
    /// </summary>
    public static Timer WhenShown(string formType, Action<Form> drive, Action<Exception> failed)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType && f.Visible);
            if (form == null)
            {
                return;
            }
            timer.Stop();
            timer.Dispose();
            try
            {
                drive(form);
            }
            catch (Exception exception)
            {
                failed(exception);
                form.Close();
            }
        };
        timer.Start();
        return timer;
    }
}

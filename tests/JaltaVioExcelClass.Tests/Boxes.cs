/*
 * Runs an action on the calling thread while a background thread checks the open forms every 200
 * ms. For each visible form that has finished loading, it records the form's text and closes it,
 * so message boxes and preview windows do not block the test. A form's text is its private
 * message-box text field when that field exists; otherwise it is the texts of its controls joined
 * with "|". The texts are returned only after the polling thread has stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// 시험 도우미: action 이 띄우는 창(메시지박스, 보기 창)을 나타나는 대로 닫고, 메시지박스의 글이나 창 안 컨트롤들의 글을 돌려준다.
static class Boxes
{
    public static List<string> Catch(Action action)
    {
        var seen = new List<string>();
        var loaded = typeof(Form).GetField("is_loaded", BindingFlags.NonPublic | BindingFlags.Instance);
        bool done = false;
        var closer = new Thread(() =>
        {
            while (!Volatile.Read(ref done))
            {
                Thread.Sleep(200);
                // The open forms are copied into a list first, because closing a form changes the
                // collection being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible) continue;
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Invoke runs the check on the form's own thread and blocks the poller until
                    // that thread takes it. A modal box shown by the action keeps pumping
                    // messages, so the call does not stall.
                    f.Invoke(new Action(() =>
                    {
                        if (!(bool)loaded.GetValue(f)) return; // OnLoad 가 끝나기 전이면 다음 차례에 닫는다
                        lock (seen) seen.Add(text != null ? (string)text.GetValue(f) : string.Join("|", f.Controls.Cast<Control>().Select(c => c.Text)));
                        f.Close();
                    }));
                }
            }
        }) { IsBackground = true };
        closer.Start();
        // Setting the flag and joining in finally means the poller has stopped adding before the
        // list is returned, even when the action throws.
        try { action(); }
        finally { Volatile.Write(ref done, true); closer.Join(); }
        return seen;
    }
}

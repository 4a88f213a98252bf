/*
 * Builds a window filled by a FileTranferBox and adds one item for each file argument, where the
 * words "send" and "receive" set the transfer type for the files that follow them. Cancelling or
 * rejecting an item removes it from the box, while saving only logs the event. A one-second timer
 * then moves every item's TransferSize forward by a twentieth of its size.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CALVADOR.FileTranferBox;

namespace Example {
    /// <summary>
    /// Hosts a FileTranferBox with one item per file named on the command line and moves each
    /// item's progress forward once a second.
    /// </summary>
    static class Program {
        [STAThread]
        static void Main(string[] args) {
            // With no arguments the program prints its usage and exits before any window is
            // created.
            if (args.Length == 0) {
                Console.WriteLine("usage: Example.exe [send|receive] FILE... (send or receive sets the transfer type of the files after it)");
                return;
            }
            Form form = new Form();
            form.Text = "FileTranferBox";
            form.ClientSize = new System.Drawing.Size(360, 400);
            FileTranferBox box = new FileTranferBox();
            box.Dock = DockStyle.Fill;
            form.Controls.Add(box);

            // Files named before any keyword are sends, and each keyword holds until the next one,
            // so "a send b receive c d" makes a and b sends and c and d receives.
            TransferType type = TransferType.SendFile;
            foreach (string arg in args) {
                if (arg == "send") {
                    type = TransferType.SendFile;
                } else if (arg == "receive") {
                    type = TransferType.ReceiveFile;
                } else {
                    // FileInfo.Length throws for a path that names no existing file, so every
                    // non-keyword argument must be a real file.
                    box.AddItem(Path.GetFileName(arg), new FileInfo(arg).Length, type);
                    // The item just added is the last one in the box, so it is read back by index
                    // to hook its events.
                    FileTranferItem item = box[box.Count - 1];
                    item.FileCancel += delegate(object o, EventArgs e) { Print("FileCancel", o); box.RemoveItem((FileTranferItem)o); };
                    item.FileReject += delegate(object o, EventArgs e) { Print("FileReject", o); box.RemoveItem((FileTranferItem)o); };
                    item.FileSave += delegate(object o, EventArgs e) { Print("FileSave", o); };
                    item.FileSaveAs += delegate(object o, EventArgs e) { Print("FileSaveAs", o); };
                }
            }

            Timer timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += delegate {
                // Backwards, since an item that finishes is removed from the box.
                for (int i = box.Count - 1; i >= 0; i--) {
                    FileTranferItem item = box[i];
                    // A 4096-byte file gets a step of 4096/20 = 204 and finishes in 21 ticks. A
                    // file under 20 bytes would get a step of 0, so the step is raised to 1.
                    // Math.Min makes the last update land exactly on FileSize.
                    long step = Math.Max(1, item.FileSize / 20);
                    item.TransferSize = Math.Min(item.FileSize, item.TransferSize + step);
                }
            };
            timer.Start();
            Application.Run(form);
        }

        /// <summary>
        /// The sender is cast to FileTranferItem, so only item events are routed here.
        /// </summary>
        static void Print(string name, object sender) {
            Console.WriteLine(name + " " + ((FileTranferItem)sender).FileName);
        }
    }
}

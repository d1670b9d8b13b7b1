// Stand-in for the Android device (the host's part): the device's screen and touch input as one text output and one
// text input. Everything the host prints goes to Output (Console.Out by default); every answer it reads (REPL lines,
// dialog buttons, picker rows) comes from Input (Console.In by default). Tests replace both. A line is read by one
// background reader at a time; a waiting dialog gets the next line before the REPL does. At the end of the input a
// dialog answers with its default (cancel) button and the REPL ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Selnoren.Host
{
    public static class HostDevice
    {
        private static readonly object InputGate = new object();
        private static readonly object OutputGate = new object();
        private static readonly Queue<string> Lines = new Queue<string>();

        private static TextReader _input = Console.In;
        private static TextWriter _output = Console.Out;
        private static bool _atEnd;
        private static bool _reading;
        private static int _dialogsWaiting;
        private static int _generation;

        /// <summary>Where answers come from. Setting it drops lines read ahead from the previous input.</summary>
        public static TextReader Input
        {
            get { lock (InputGate) return _input; }
            set
            {
                lock (InputGate)
                {
                    _input = value ?? TextReader.Null;
                    Lines.Clear();
                    _atEnd = false;
                    _reading = false;
                    _generation++;
                    Monitor.PulseAll(InputGate);
                }
            }
        }

        /// <summary>Where the screen, the dialogs and the browser/mail/notification lines are printed.</summary>
        public static TextWriter Output
        {
            get { lock (OutputGate) return _output; }
            set { lock (OutputGate) _output = value ?? TextWriter.Null; }
        }

        /// <summary>
        /// Whether lines read are printed back after their prompt: null (the default) echoes unless the input is an
        /// interactive console, where the typed text is already on the screen.
        /// </summary>
        public static bool? Echo { get; set; }

        /// <summary>True once the input has ended and every line read has been used.</summary>
        public static bool InputAtEnd
        {
            get { lock (InputGate) return _atEnd && Lines.Count == 0; }
        }

        private static bool Echoing
        {
            get
            {
                if (Echo.HasValue)
                {
                    return Echo.Value;
                }
                return !(ReferenceEquals(Input, Console.In) && !Console.IsInputRedirected);
            }
        }

        public static void WriteLine(string line = "")
        {
            lock (OutputGate)
            {
                _output.WriteLine(line);
                _output.Flush();
            }
        }

        public static void Write(string text)
        {
            lock (OutputGate)
            {
                _output.Write(text);
                _output.Flush();
            }
        }

        /// <summary>The REPL's next line (after any dialog waiting for one), or null at the end of the input.</summary>
        public static string ReadCommand(string prompt = "> ")
        {
            return Prompted(prompt, false);
        }

        /// <summary>A dialog's answer: the next line, or null at the end of the input.</summary>
        public static string ReadAnswer(string prompt = "answer> ")
        {
            return Prompted(prompt, true);
        }

        /// <summary>
        /// Prints a dialog on one line with numbered buttons and reads which one is pressed: its number or its text.
        /// An empty line or the end of the input presses the default button. Returns the index of the button.
        /// </summary>
        public static int Choose(string tag, string title, string message, IList<string> buttons, int defaultButton)
        {
            var head = string.IsNullOrEmpty(title) ? message : $"{title}: {message}";
            var labels = string.Join(" | ", buttons.Select((b, i) => $"{i + 1} {b}"));
            WriteLine($"[{tag}] {OneLine(head)} [{labels}]");

            while (true)
            {
                var answer = ReadAnswer();
                if (string.IsNullOrWhiteSpace(answer))
                {
                    return defaultButton;
                }

                answer = answer.Trim();
                if (int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && number >= 1 && number <= buttons.Count)
                {
                    return number - 1;
                }

                var byText = buttons.ToList().FindIndex(b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
                if (byText >= 0)
                {
                    return byText;
                }

                WriteLine($"  (no button \"{answer}\"; answer 1-{buttons.Count}, or an empty line for {buttons[defaultButton]})");
            }
        }

        /// <summary>
        /// Prints a picker's rows numbered and reads the row chosen: its number or its text. An empty line, "cancel"
        /// or the end of the input cancels (-1).
        /// </summary>
        public static int Pick(string tag, string title, IList<string> rows)
        {
            WriteLine($"[{tag}] {OneLine(title)} ({rows.Count} rows, empty line = Cancel)");
            for (var i = 0; i < rows.Count; i++)
            {
                WriteLine($"  {i + 1}) {OneLine(rows[i])}");
            }

            while (true)
            {
                var answer = ReadAnswer("pick> ");
                if (string.IsNullOrWhiteSpace(answer) || string.Equals(answer.Trim(), "cancel", StringComparison.OrdinalIgnoreCase))
                {
                    return -1;
                }

                answer = answer.Trim();
                if (int.TryParse(answer, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) && number >= 1 && number <= rows.Count)
                {
                    return number - 1;
                }

                var byText = rows.ToList().FindIndex(r => string.Equals(r, answer, StringComparison.OrdinalIgnoreCase));
                if (byText < 0)
                {
                    byText = rows.ToList().FindIndex(r => r != null && r.IndexOf(answer, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                if (byText >= 0)
                {
                    return byText;
                }

                WriteLine($"  (no row \"{answer}\"; answer 1-{rows.Count}, or an empty line to cancel)");
            }
        }

        public static string OneLine(string text)
        {
            return (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " / ");
        }

        private static string Prompted(string prompt, bool dialog)
        {
            Write(prompt);
            var line = Take(dialog);
            if (line == null)
            {
                WriteLine(Echoing ? "(end of input)" : string.Empty);
            }
            else if (Echoing)
            {
                WriteLine(line);
            }
            return line;
        }

        private static string Take(bool dialog)
        {
            lock (InputGate)
            {
                if (dialog)
                {
                    _dialogsWaiting++;
                }
                try
                {
                    while (true)
                    {
                        if (Lines.Count > 0 && (dialog || _dialogsWaiting == 0))
                        {
                            return Lines.Dequeue();
                        }
                        if (_atEnd && Lines.Count == 0)
                        {
                            return null;
                        }
                        if (!_reading && Lines.Count == 0)
                        {
                            StartReading();
                        }
                        Monitor.Wait(InputGate);
                    }
                }
                finally
                {
                    if (dialog)
                    {
                        _dialogsWaiting--;
                        Monitor.PulseAll(InputGate);
                    }
                }
            }
        }

        // Called with InputGate held.
        private static void StartReading()
        {
            _reading = true;
            var reader = _input;
            var generation = _generation;
            var thread = new Thread(() =>
            {
                string line;
                try
                {
                    line = reader.ReadLine();
                }
                catch (Exception)
                {
                    line = null;
                }

                lock (InputGate)
                {
                    if (generation == _generation)
                    {
                        if (line == null)
                        {
                            _atEnd = true;
                        }
                        else
                        {
                            Lines.Enqueue(line);
                        }
                        _reading = false;
                    }
                    Monitor.PulseAll(InputGate);
                }
            })
            {
                IsBackground = true,
                Name = "host input"
            };
            thread.Start();
        }
    }
}

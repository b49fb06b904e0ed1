/*
 * Shows run-log lines in a window by appending each one to a single paragraph and colouring the
 * lines that carry an error or warning marker.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lorrivan.Core;

namespace SCPTester
{
    /// <summary>
    /// Interaction logic for Log.xaml
    /// </summary>
    public partial class Log : Window
    {
        public Log()
        {
            InitializeComponent();
            // Empties the paragraph after InitializeComponent so the window shows only lines
            // passed to LogMessage.
            paraMain.Inlines.Clear();

        }


        internal void LogMessage(string message)
        {
            paraMain.Inlines.Add(message + Environment.NewLine);
            Regex re = new Regex("--> ERROR:", RegexOptions.IgnoreCase);
            Regex wre = new Regex("--> WARNING:", RegexOptions.IgnoreCase);
            // Matching is case-insensitive and may occur anywhere in the line, and the error test
            // runs first, so a line holding both markers gets only the red formatting.
            if (re.IsMatch(message))
            {
                UI.FormatText(paraMain.Inlines.LastInline, Colors.AntiqueWhite, Colors.Red, true);
            }
            else if (wre.IsMatch(message))
            {
                UI.FormatText(paraMain.Inlines.LastInline, Colors.Black, Colors.Yellow, true);
            }

            UI.Refresh(this);
        }
    }
}

/*
 * Drives the feedback view model from the command line, as the window's bindings would. It prints
 * the intro text, fills name, email and message from the first three arguments, then runs each
 * later argument as a command, in order. A send is waited out by polling IsLoading, and
 * IsResultVisible then picks the message printed. Words the switch does not know are skipped.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Common.Feedback.ViewModels;

namespace FeedbackExample
{
    /// <summary>
    /// Does what the feedback window's bindings do, with the real view model:
    /// FeedbackExample name email message [attach|delete|send]...
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Passing false writes UTF-8 without a byte order mark, so translated intro text, such
            // as the ’ in the English one, prints as it is.
            Console.OutputEncoding = new UTF8Encoding(false);
            var viewModel = new FeedbackViewModel();
            Console.WriteLine(viewModel.FeedbackContentText);
            // Fewer than three arguments throw IndexOutOfRangeException on these reads.
            viewModel.Name = args[0];
            viewModel.Email = args[1];
            viewModel.Content = args[2];
            foreach (var command in args.Skip(3))
            {
                switch (command)
                {
                    case "attach":
                        viewModel.AttachImageCommand.Execute();
                        Console.WriteLine("Attached: " + viewModel.ImageName);
                        break;
                    case "delete":
                        viewModel.DeleteImageCommand.Execute();
                        break;
                    case "send":
                        viewModel.SendFeedbackCommand.Execute();
                        // The send can still be running when the command returns, so the loop
                        // polls IsLoading every 50 ms before reading the outcome.
                        while (viewModel.IsLoading)
                        {
                            Thread.Sleep(50);
                        }

                        Console.WriteLine(viewModel.IsResultVisible
                            ? "Thank you for your feedback!"
                            : "Sending failed. Please check your data and try again.");
                        break;
                }
            }
        }
    }
}

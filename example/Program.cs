using System;
using System.IO;
using System.Linq;
using System.Threading;
using Vallania.ALTAVIA;
using Vallania.Localization;
using Vallania.PrintConfig;
using Vallania.PrintConfig.Adapters;
using Vallania.PrintConfig.Types;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.Example
{
    /// <summary>
    /// The start: plays Windows opening the printing preferences of a stand-in printer, applies
    /// the name=value settings through the view models, prints them and commits the ticket.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: example <printer folder> [name=value ...]");
                return 2;
            }

            var peEventArgs = new PrinterExtensionEventArgs(StandIn.StandInPrintSystem.Open(args[0]));
            var context = Open(peEventArgs);

            foreach (string setting in args.Skip(1))
            {
                string error = Apply(context.PrintQueueData, setting);
                if (error != null)
                {
                    Console.WriteLine("error: " + error);
                }
            }

            Print(context.PrintQueueData);

            int hr = Commit(context, peEventArgs);
            Console.WriteLine(hr >= 0 ? "committed" : string.Format("commit failed: 0x{0:X8}", hr));
            return hr >= 0 ? 0 : 1;
        }

        /// <summary>
        /// Initializes the console context over the printing preferences event, as the platform does.
        /// </summary>
        public static ConsoleContext Open(PrinterExtensionEventArgs peEventArgs)
        {
            var strings = new StringResourceLocalizer();
            var factory = new ModelViewModelFactoryALTAVIA();
            var context = new ConsoleContext();
            context.Initialize(peEventArgs, new ConsoleHelpProvider(strings), strings, factory, factory, new ImageResourceLocalizer());
            return context;
        }

        /// <summary>
        /// Applies one name=value setting: a feature's option by name or a parameter's value.
        /// </summary>
        /// <returns>null when applied, else the error.</returns>
        public static string Apply(IPrintQueueData queueData, string setting)
        {
            int eq = setting.IndexOf('=');
            if (eq <= 0)
            {
                return "expected name=value: " + setting;
            }

            string name = setting.Substring(0, eq);
            string value = setting.Substring(eq + 1);

            IFeatureViewModel feature = queueData.Features[name];
            if (feature != null)
            {
                IOptionViewModel option = feature.Options.FirstOrDefault(o => o.Name == value);
                if (option == null)
                {
                    return string.Format("{0} has no option {1}", name, value);
                }
                feature.SelectedOption = option;
                return null;
            }

            IParameterViewModel parameter = queueData.Parameters[name];
            if (parameter != null)
            {
                try
                {
                    parameter.Value = value;
                    return null;
                }
                catch (Exception)
                {
                    return string.Format("{0} does not take the value {1}", name, value);
                }
            }

            return "no feature or parameter " + name;
        }

        /// <summary>
        /// Prints every feature with its selected option and conflicts, and every parameter with its value.
        /// </summary>
        public static void Print(IPrintQueueData queueData)
        {
            foreach (IFeatureViewModel feature in queueData.Features)
            {
                PrintFeature(feature, "");
            }

            foreach (IParameterViewModel parameter in queueData.Parameters)
            {
                Console.WriteLine("{0} ({1}) = {2}", parameter.Name, parameter.DisplayName, parameter.Value);
                PrintConflicts(parameter, "  ");
            }
        }

        private static void PrintFeature(IFeatureViewModel feature, string indent)
        {
            IOptionViewModel selected = feature.SelectedOption;
            Console.WriteLine("{0}{1} ({2}): {3}", indent, feature.Name, feature.DisplayName,
                selected == null ? "-" : selected.Name + " (" + selected.DisplayName + ")");
            PrintConflicts(feature.CurrentConflicts.Count == 0 && selected != null ? (IViewModel)selected : feature, indent + "  ");
        }

        private static void PrintConflicts(IViewModel viewModel, string indent)
        {
            if (viewModel.CurrentConflicts.Count > 0)
            {
                Console.WriteLine("{0}conflict: {1}", indent, viewModel.HelpText);
            }
        }

        /// <summary>
        /// Commits the view models, writes the user ticket back to the print system, commits it
        /// there and completes the request.
        /// </summary>
        /// <returns>The HRESULT of the ticket commit.</returns>
        public static int Commit(Context context, PrinterExtensionEventArgs peEventArgs)
        {
            if (!context.PrintQueueData.Commit(true))
            {
                return (int)HRESULT.E_INVALIDARG;
            }

            IPrintSchemaTicket ticket = peEventArgs.PrintSchemaTicket;
            using (Stream stream = ticket.GetWriteStream())
            {
                context.PrintQueueData.UserTicket.Save(stream);
            }
            ticket.NotifyXmlChanged();

            int hr = 0;
            var done = new ManualResetEventSlim();
            IPrintSchemaAsyncOperation operation = ticket.CommitAsync(ticket);
            operation.Completed += (s, e) => { hr = e.StatusHResult; done.Set(); };
            operation.Start();
            done.Wait();

            peEventArgs.Request.Complete();
            return hr;
        }
    }
}

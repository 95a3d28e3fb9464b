// Stand-in for the Playscape analytics plug-in (namespace Playscape.Analytics): Report records each
// event, flow step, wallet operation and rating dialog answer in Report.Reported and prints it.
// Nothing is sent anywhere.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Playscape.Analytics
{
    /// <summary>A started run of a registered flow.</summary>
    public class FlowInstance
    {
        public string Name { get; private set; }
        public int Id { get; private set; }

        internal FlowInstance(string name, int id)
        {
            Name = name;
            Id = id;
        }
    }

    public class Report
    {
        public enum WalletOperation
        {
            Deposit,
            Withdrawal
        }

        public enum WalletResult
        {
            Success,
            Failure
        }

        /// <summary>One recorded report: its kind ("Event", "FlowStep", ...), name and parameters.</summary>
        public class Entry
        {
            public string Kind { get; private set; }
            public string Name { get; private set; }
            public Dictionary<string, string> Params { get; private set; }

            internal Entry(string kind, string name, Dictionary<string, string> parameters)
            {
                Kind = kind;
                Name = name;
                Params = parameters;
            }

            public override string ToString()
            {
                return Kind + " " + Name + " {" + string.Join(", ", Params.Select(p => p.Key + "=" + p.Value)) + "}";
            }
        }

        /// <summary>Everything reported, in order.</summary>
        public static readonly List<Entry> Reported = new List<Entry>();

        static Report instance;

        readonly Dictionary<string, Dictionary<string, int>> flows = new Dictionary<string, Dictionary<string, int>>();
        int flowIds;

        public static Report Instance
        {
            get
            {
                if (instance == null) instance = new Report();
                return instance;
            }
        }

        static void Record(string kind, string name, Dictionary<string, string> parameters)
        {
            Entry entry = new Entry(kind, name, parameters);
            Reported.Add(entry);
            Debug.Log("Playscape | " + entry);
        }

        /// <summary>Registers a flow's steps, each name with its order.</summary>
        public void RegisterFlow(string flowName, Dictionary<string, int> steps)
        {
            flows[flowName] = new Dictionary<string, int>(steps);
            Record("RegisterFlow", flowName, steps.ToDictionary(s => s.Key, s => s.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public FlowInstance StartNewFlow(string flowName)
        {
            FlowInstance flow = new FlowInstance(flowName, ++flowIds);
            Record("StartNewFlow", flowName, new Dictionary<string, string>
            {
                { "flowId", flow.Id.ToString(CultureInfo.InvariantCulture) },
                { "registered", flows.ContainsKey(flowName) ? "true" : "false" }
            });
            return flow;
        }

        /// <summary>Records the step with its order in the registered flow ("" when not registered).</summary>
        public void ReportFlowStep(FlowInstance flow, string stepName, string stepStatus, Dictionary<string, double> details)
        {
            string flowName = flow == null ? "" : flow.Name;
            Dictionary<string, int> steps;
            int order;
            string orderText = flows.TryGetValue(flowName, out steps) && steps.TryGetValue(stepName, out order)
                ? order.ToString(CultureInfo.InvariantCulture)
                : "";
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                { "flow", flowName },
                { "flowId", flow == null ? "" : flow.Id.ToString(CultureInfo.InvariantCulture) },
                { "status", stepStatus },
                { "order", orderText }
            };
            if (details != null)
            {
                foreach (KeyValuePair<string, double> d in details)
                {
                    parameters[d.Key] = d.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
            Record("FlowStep", stepName, parameters);
        }

        public void ReportEvent(string eventName, Dictionary<string, string> eventParams)
        {
            Record("Event", eventName, eventParams == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventParams));
        }

        public void ReportWalletOperation(WalletOperation operation, string transactionId, string sku, double amount,
            string currency, string source, string flow, string step, string item, WalletResult result, string reason)
        {
            Record("WalletOperation", operation.ToString(), new Dictionary<string, string>
            {
                { "transactionId", transactionId },
                { "sku", sku },
                { "amount", amount.ToString(CultureInfo.InvariantCulture) },
                { "currency", currency },
                { "source", source },
                { "flow", flow },
                { "step", step },
                { "item", item },
                { "result", result.ToString() },
                { "reason", reason }
            });
        }

        public void ReportRatingDialogShow()
        {
            Record("RatingDialog", "Show", new Dictionary<string, string>());
        }

        public void ReportRatingDialogYes()
        {
            Record("RatingDialog", "Yes", new Dictionary<string, string>());
        }

        public void ReportRatingDialogNo()
        {
            Record("RatingDialog", "No", new Dictionary<string, string>());
        }
    }
}

using System;
using System.Collections.Generic;

namespace FDProcess
{
    /// <summary>
    /// A launcher message as FDProcess queues it: its command code, then the strings and the ints
    /// of its payload, in order.
    /// </summary>
    public class CSstr
    {
        public delegate void txcb(string sr, string tx);

        private readonly txcb trace_;

        public CSstr(IntPtr dwData, txcb trace)
        {
            command = dwData.ToInt32();
            message = new List<string>();
            data = new List<int>();
            trace_ = trace;
        }

        public int command { get; private set; }
        public List<string> message { get; private set; }
        public List<int> data { get; private set; }

        public void Add(string text)
        {
            message.Add(text);
            trace_("message " + command, text);
        }

        public void AddInt(int value)
        {
            data.Add(value);
            trace_("data " + command, value.ToString());
        }
    }
}

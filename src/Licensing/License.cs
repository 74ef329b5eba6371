/*
 * Holds one license's fields as settable properties. The constructor sets Version to 1 and fills
 * the string fields from resource calls, so Issued keeps its default value and Expires stays null.
 */
using System;

namespace Licensing
{
    public sealed class License
    {
        public int Version      { get; set; }
        public string Id        { get; set; }
        public string Name      { get; set; }
        public string Edition   { get; set; }
        public string Term      { get; set; }
        public DateTime Issued  { get; set; }
        public DateTime? Expires { get; set; }
        public string Machine   { get; set; }

        public License()
        {
            Version = 1;
            Id      = Resources.Messages.By();
            Name    = Resources.Messages.By();
            Edition = Resources.Messages.Gb();
            Term    = Resources.Messages.GC();
            Machine = Resources.Messages.By();
        }
    }
}

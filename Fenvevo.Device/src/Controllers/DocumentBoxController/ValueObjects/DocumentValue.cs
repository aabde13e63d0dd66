using System;

namespace Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects
{
    /// <summary>
    /// One document of a box: name, size in bytes, and the registration date in the form
    /// "year/month/day/hour/minute/second" (e.g. "2024/3/5/14/7/9").
    /// </summary>
    public class DocumentValue
    {
        private readonly string documentName;
        private readonly int documentSize;

        public DocumentValue(string documentName, string documentCreated, int documentSize)
        {
            this.documentName = documentName;
            this.DocumentCreated = documentCreated;
            this.documentSize = documentSize;
        }

        public string DocumentName
        {
            get { return documentName; }
        }

        public string DocumentCreated { get; set; }

        public int DocumentSize
        {
            get { return documentSize; }
        }

        /// <summary>
        /// The date in the DocumentCreated form.
        /// </summary>
        public static string FormatCreated(int year, int month, int day, int hour, int minute, int second)
        {
            return year + "/" + month + "/" + day + "/" + hour + "/" + minute + "/" + second;
        }
    }
}

/*
 * Result envelopes: Status and Message for every call, with Data added for one item or a list;
 * failed lookups leave Data null.
 */
using System.Collections.Generic;

namespace Utility
{
    public class ResponseStatus
    {
        public bool Status { get; set; }

        public string Message { get; set; }
    }

    public class ResponseData<T> : ResponseStatus
    {
        public T Data { get; set; }
    }

    public class ResponseDataList<T> : ResponseStatus
    {
        public List<T> Data { get; set; }
    }
}

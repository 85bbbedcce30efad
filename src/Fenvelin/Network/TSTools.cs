// TSTools: small helpers of the network library.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Fenvelin.Network
{
    public static class TSTools
    {
        public static void ForEach<T>(IEnumerable<T> iItems, Action<T> iAction)
        {
            foreach (T item in iItems)
            {
                iAction(item);
            }
        }

        /// <summary>
        /// For collections that only enumerate objects, such as XmlAttributeCollection.
        /// </summary>
        public static void ForEach<T>(IEnumerable iItems, Action<T> iAction)
        {
            foreach (T item in iItems)
            {
                iAction(item);
            }
        }
    }
}

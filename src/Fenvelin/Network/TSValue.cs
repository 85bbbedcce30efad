/*
 * Wraps one BsonValue built from an int, string, bool, DateTime, double or char.
 */
using System;
using MongoDB.Bson;

namespace Fenvelin.Network
{
    public class TSValue
    {
        /// <summary>
        /// Set once by a constructor and never replaced.
        /// </summary>
        private BsonValue v;

        public TSValue(int value)
        {
            v = BsonValue.Create(value);
        }

        public TSValue(string value)
        {
            v = BsonValue.Create(value);
        }

        public TSValue(bool value)
        {
            v = BsonValue.Create(value);
        }

        public TSValue(DateTime value)
        {
            v = BsonValue.Create(value);
        }

        public TSValue(double value)
        {
            v = BsonValue.Create(value);
        }

        public TSValue(char value)
        {
            v = BsonValue.Create(value);
        }

        /// <summary>
        /// Returns the stored instance on every call.
        /// </summary>
        public BsonValue get()
        {
            return this.v;
        }
    }
}

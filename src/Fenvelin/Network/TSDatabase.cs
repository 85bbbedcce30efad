/*
 * Provides one lazily created MongoDB connection for the process, built from TSConfig's DBIP,
 * DBPORT and DBNAME on first access to Instance. Access is refused when RUNTYPE isn't "Server".
 * Creation uses double-checked locking, and failures return null, leaving the instance unset so
 * the next access tries again. Collection<T> wraps a typed collection of that database in
 * TSCollection.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using MongoDB.Bson;

namespace Fenvelin.Network
{
    /// <summary>
    /// Singleton of TSDatabase.
    /// </summary>
    public sealed class TSDatabase
    {
        /// <summary>
        /// The only place for instance create.
        /// </summary>
        private static volatile TSDatabase instance;

        /// <summary>
        /// MongoDatabase instance.
        /// </summary>
        private MongoDatabase md;

        /// <summary>
        /// Constructor.
        /// </summary>
        private TSDatabase()
        {
            // The address is read from TSConfig at first access, so TSConfig.Init has to run
            // before it. Later changes to those fields have no effect on the existing instance.
            TSDebug.Info2("[TSDatabase] Connect to: mongodb://" + TSConfig.DBIP + ":" + TSConfig.DBPORT);
            var client = new MongoClient("mongodb://" + TSConfig.DBIP + ":" + TSConfig.DBPORT);
            MongoServer server = client.GetServer();
            this.md = server.GetDatabase(TSConfig.DBNAME);

            // Listing collection names contacts the server, so an unreachable database fails here
            // inside the constructor and is caught by Instance.
            IEnumerable<string> cs = md.GetCollectionNames();
            foreach (string c in cs)
            {
                TSDebug.Info2("[TSDatabase] Existing collection: " + c);
            }
        }

        private static object syncRoot = new Object();

        /// <summary>
        /// Get singleton instance.
        /// </summary>
        public static TSDatabase Instance
        {
            get 
            {

                // Checked on every access, so client run types always get null even when an
                // instance exists.
                if(TSConfig.RUNTYPE != "Server")
                {
                    TSDebug.Err("[TSDatabase] Only Run type=Server suport database operation.");
                    return null;
                }

                // The outer check skips the lock once the instance exists. The inner check stops a
                // second thread that waited on the lock from connecting again.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            try { instance = new TSDatabase(); }
                            catch (MongoConnectionException _DEx)
                            {
                                TSDebug.Err("[TSDatabase] Database connect failed: " + _DEx.Message);
                                TSDebug.Err("[TSDatabase] " + _DEx.StackTrace);
                                // instance stays null, so the next access retries the connection.
                                return null;
                            }
                            catch (Exception _DEx)
                            {
                                TSDebug.Err("[TSDatabase] Database error:" + _DEx.Message);
                                TSDebug.Err("[TSDatabase] " + _DEx.StackTrace);
                                return null;
                            }
                        }
                    }
                }
                return instance;
            } 
        }

        /// <summary>
        /// Return collection.
        /// </summary>
        /// <typeparam name="T">Class type.</typeparam>
        /// <param name="name">Collection name.</param>
        public TSCollection<T> Collection<T>(string name)
        {
            // md is always set here, because an instance exists only when its constructor
            // succeeded.
            return new TSCollection<T>(md.GetCollection<T>(name));
        }
    }
}

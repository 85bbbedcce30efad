// Stand-in for the legacy MongoDB C# driver (MongoClient.GetServer, MongoDatabase, MongoCollection<T>): an in-memory store over MongoDB.Bson.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoDB.Driver
{
    public class MongoConnectionException : Exception
    {
    }

    public class MongoClient
    {
        private readonly string m_Url;

        public MongoClient(string connectionString)
        {
            // The string is only kept as a key for MongoServer.Get and is never parsed or
            // connected to, so a malformed string is accepted here; the real client rejects it.
            m_Url = connectionString;
        }

        public MongoServer GetServer()
        {
            return MongoServer.Get(m_Url);
        }
    }

    // One server per address, so every client of the same address sees the same data.
    public class MongoServer
    {
        private static readonly Dictionary<string, MongoServer> s_Servers = new Dictionary<string, MongoServer>();
        private readonly Dictionary<string, MongoDatabase> m_Databases = new Dictionary<string, MongoDatabase>();

        internal static MongoServer Get(string url)
        {
            lock (s_Servers)
            {
                MongoServer server;
                if (!s_Servers.TryGetValue(url, out server))
                {
                    server = new MongoServer();
                    s_Servers[url] = server;
                }
                return server;
            }
        }

        public MongoDatabase GetDatabase(string databaseName)
        {
            lock (m_Databases)
            {
                MongoDatabase db;
                if (!m_Databases.TryGetValue(databaseName, out db))
                {
                    db = new MongoDatabase(databaseName);
                    m_Databases[databaseName] = db;
                }
                return db;
            }
        }
    }

    public class MongoDatabase
    {
        // A collection exists once a document has been written to it.
        internal readonly Dictionary<string, List<BsonDocument>> m_Collections = new Dictionary<string, List<BsonDocument>>();

        public MongoDatabase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IEnumerable<string> GetCollectionNames()
        {
            lock (m_Collections)
            {
                return m_Collections.Keys.OrderBy(n => n, StringComparer.Ordinal).ToList();
            }
        }

        public MongoCollection<T> GetCollection<T>(string collectionName)
        {
            return new MongoCollection<T>(this, collectionName);
        }
    }

    public class QueryDocument : BsonDocument
    {
        public QueryDocument()
        {
        }

        public QueryDocument(string name, BsonValue value) : base(name, value)
        {
        }
    }

    public class UpdateDocument : BsonDocument
    {
    }

    [Flags]
    public enum UpdateFlags
    {
        None = 0,
        /// <summary>
        /// The real enum also has Upsert = 1; with it missing, Update here never inserts a document
        /// when nothing matches.
        /// </summary>
        Multi = 2,
    }

    public class WriteConcernResult
    {
        public WriteConcernResult(BsonDocument response)
        {
            Response = response;
        }

        public BsonDocument Response { get; private set; }
    }

    public class MongoCollection
    {
        private readonly MongoDatabase m_Database;

        protected MongoCollection(MongoDatabase database, string name)
        {
            m_Database = database;
            Name = name;
        }

        public string Name { get; private set; }

        public string FullName
        {
            get { return m_Database.Name + "." + Name; }
        }

        // Callers hold the database's lock while they use the list.
        private List<BsonDocument> Documents(bool create)
        {
            List<BsonDocument> docs;
            if (!m_Database.m_Collections.TryGetValue(Name, out docs) && create)
            {
                docs = new List<BsonDocument>();
                m_Database.m_Collections[Name] = docs;
            }
            return docs ?? new List<BsonDocument>();
        }

        /// <summary>
        /// Only top-level exact equality is matched, with numbers compared as doubles, unlike the
        /// real server. Operators such as $gt, $in and dotted paths are not understood. A query
        /// value like { "$gt": 1 } is compared literally against the field, so it matches only a
        /// field holding that very subdocument.
        /// </summary>
        private static bool Matches(BsonDocument doc, BsonDocument query)
        {
            if (query == null)
            {
                return true;
            }
            foreach (BsonElement e in query)
            {
                BsonValue v;
                if (!doc.TryGetValue(e.Name, out v))
                {
                    return false;
                }
                bool same = v.Equals(e.Value) || (v.IsNumeric && e.Value.IsNumeric && v.ToDouble() == e.Value.ToDouble());
                if (!same)
                {
                    return false;
                }
            }
            return true;
        }

        // Gives the document an ObjectId when its id is empty, as the driver does before a write.
        private static BsonDocument ToDocument<TNominalType>(TNominalType document)
        {
            IBsonIdProvider idProvider = BsonSerializer.LookupSerializer(typeof(TNominalType)) as IBsonIdProvider;
            object id;
            Type idType;
            IIdGenerator generator;
            if (idProvider != null && idProvider.GetDocumentId(document, out id, out idType, out generator)
                && generator != null && generator.IsEmpty(id))
            {
                idProvider.SetDocumentId(document, generator.GenerateId(null, document));
            }

            BsonDocument doc = document.ToBsonDocument(typeof(TNominalType));
            if (!doc.Contains("_id"))
            {
                doc.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
            }
            return doc;
        }

        private static BsonDocument Ok(int n, bool updatedExisting)
        {
            return new BsonDocument { { "ok", 1 }, { "n", n }, { "updatedExisting", updatedExisting } };
        }

        public long Count()
        {
            lock (m_Database.m_Collections)
            {
                return Documents(false).Count;
            }
        }

        public MongoCursor<TDocument> FindAs<TDocument>(QueryDocument query)
        {
            return new MongoCursor<TDocument>(() =>
            {
                lock (m_Database.m_Collections)
                {
                    return Documents(false).Where(d => Matches(d, query)).Select(d => (BsonDocument)d.DeepClone()).ToList();
                }
            });
        }

        public MongoCursor<TDocument> FindAllAs<TDocument>()
        {
            return FindAs<TDocument>(null);
        }

        public TDocument FindOneAs<TDocument>()
        {
            return FindAllAs<TDocument>().FirstOrDefault();
        }

        public WriteConcernResult Insert<TNominalType>(TNominalType document)
        {
            BsonDocument doc = ToDocument(document);
            lock (m_Database.m_Collections)
            {
                List<BsonDocument> docs = Documents(true);
                if (docs.Any(d => d["_id"].Equals(doc["_id"])))
                {
                    // The real legacy driver reports a duplicate _id as a WriteConcernException
                    // (MongoDuplicateKeyException), not an InvalidOperationException, so catch
                    // blocks written for the real driver will not see this error.
                    throw new InvalidOperationException("E11000 duplicate key error: _id " + doc["_id"]);
                }
                docs.Add(doc);
            }
            return new WriteConcernResult(Ok(0, false));
        }

        // Replaces the stored document with the same _id, or inserts when there is none.
        public WriteConcernResult Save<TNominalType>(TNominalType document)
        {
            BsonDocument doc = ToDocument(document);
            lock (m_Database.m_Collections)
            {
                List<BsonDocument> docs = Documents(true);
                int index = docs.FindIndex(d => d["_id"].Equals(doc["_id"]));
                if (index < 0)
                {
                    docs.Add(doc);
                    return new WriteConcernResult(Ok(1, false));
                }
                docs[index] = doc;
                return new WriteConcernResult(Ok(1, true));
            }
        }

        // Only "$set" updates are supported.
        public WriteConcernResult Update(QueryDocument query, UpdateDocument update, UpdateFlags flags)
        {
            foreach (BsonElement op in update)
            {
                if (op.Name != "$set")
                {
                    throw new NotSupportedException("Update operator " + op.Name);
                }
            }

            int n = 0;
            lock (m_Database.m_Collections)
            {
                foreach (BsonDocument doc in Documents(false).Where(d => Matches(d, query)).ToList())
                {
                    foreach (BsonElement e in update["$set"].AsBsonDocument)
                    {
                        doc.Set(e.Name, e.Value);
                    }
                    n++;
                    if ((flags & UpdateFlags.Multi) == 0)
                    {
                        break;
                    }
                }
            }
            return new WriteConcernResult(Ok(n, n > 0));
        }

        public WriteConcernResult Remove(QueryDocument query)
        {
            lock (m_Database.m_Collections)
            {
                int n = Documents(false).RemoveAll(d => Matches(d, query));
                return new WriteConcernResult(Ok(n, false));
            }
        }

        public WriteConcernResult RemoveAll()
        {
            return Remove(null);
        }
    }

    public class MongoCollection<TDefaultDocument> : MongoCollection
    {
        public MongoCollection(MongoDatabase database, string name) : base(database, name)
        {
        }
    }

    // Reads the matching documents when it is enumerated.
    public class MongoCursor<TDocument> : IEnumerable<TDocument>
    {
        private readonly Func<List<BsonDocument>> m_Query;

        internal MongoCursor(Func<List<BsonDocument>> query)
        {
            m_Query = query;
        }

        public IEnumerator<TDocument> GetEnumerator()
        {
            foreach (BsonDocument doc in m_Query())
            {
                yield return BsonSerializer.Deserialize<TDocument>(doc);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

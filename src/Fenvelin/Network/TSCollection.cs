/*
 * Wraps a MongoDB driver collection of documents read as type T, and turns most failures into
 * logged errors with null, default or false results. Queries are equality filters built into a
 * QueryDocument, either from one name and value or from a dictionary whose TSValue entries supply
 * each value through get(). Cursors are read fully into lists, and the filtered FindOne overloads
 * reuse Find and take the first hit. Add, Update, Save and Remove report success as a bool, while
 * Count, RemoveAll, GetAll and the unfiltered FindOne let driver exceptions through.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Driver;
using Fenvelin.Network;

namespace Fenvelin.Network
{
  public class TSCollection<T>
  {
    /// <summary>
    /// Held as the non-generic collection, so reads name T explicitly through FindAs, FindOneAs and
    /// FindAllAs.
    /// </summary>
    MongoCollection coll;

    public TSCollection(MongoCollection<T> collection)
    {
      coll = collection;
      // Queries the server count at construction for logging, so a null collection or an
      // unreachable server throws here.
      TSDebug.Info2("[TSCollection] Document " + collection.FullName + " count = " + collection.Count());
    }

    public long Count()
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Count failed: Null collection"); return 0;
      }
      return (coll.Count());
    }

    public List<T> Find(Dictionary<string, TSValue> q)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Find failed: Null collection"); return null;
      }

      // The caller's dictionary is changed: any _id key is removed, so this overload never filters
      // by _id.
      q.Remove("_id");
      QueryDocument d=new QueryDocument();
      foreach (var key in q.Keys)
      {        
        // Every key becomes an equality condition and all must match, e.g. {"name": a, "level": 3}
        // finds only documents having both values.
        d.Add(key, q[key].get());        
      }

      List<T> ret = new List<T>();
      try
      {
        MongoCursor<T> cursor = coll.FindAs<T>(d);
        // The whole result is read into memory here; a null return means an error, while an empty
        // list means no match.
        foreach (T data in cursor) ret.Add(data);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Find failed: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return null;
      }
      return ret;
    }

    public List<T> Find(string name, BsonValue value)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Find failed2: Null collection"); return null;
      }

      QueryDocument d = new QueryDocument(name, value);
      List<T> ret = new List<T>();
      try
      {
        MongoCursor<T> cursor = coll.FindAs<T>(d);
        foreach (T data in cursor) ret.Add(data);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Find failed2: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return null;
      }
      return ret;
    }

    public T FindOne()
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] FindOne failed: Null collection"); return default(T);
      }

      T ret = coll.FindOneAs<T>();
      // With no filter, the first document the server returns is taken.
      if (ret != null) return ret;
      return default(T);
    }

    public T FindOne(Dictionary<string, TSValue> q)
    {
      List<T> ret = Find(q);
      // Returns default(T) both when nothing matches and when the query failed.
      if (ret != null && ret.Count > 0) return ret[0];
      return default(T);
    }

    public T FindOne(string name, BsonValue value)
    {
      List<T> ret = Find(name, value);
      if (ret != null && ret.Count > 0) return ret[0];
      return default(T);
    }

    public bool Add(T data)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Add failed: Null collection"); return false;
      }
      try
      {
        coll.Insert(data);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Add failed: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return false;
      }
      return true;
    }

    public bool Update(string name, BsonValue oldValue, BsonValue newValue)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Update failed: Null collection"); return false;
      }
      try
      {
        // With Multi, every document whose field equals oldValue gets only that field set to
        // newValue, e.g. all documents with level 3 get level 4 and keep their other fields.
        QueryDocument q = new QueryDocument { { name, oldValue }, };
        UpdateDocument u = new UpdateDocument { { "$set", new BsonDocument(name, newValue) },};
        coll.Update(q, u, UpdateFlags.Multi);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Update failed: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return false;
      }
      return true;
    }

    public bool Save(T data)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Save failed: Null collection"); return false;
      }
      try
      {
        // Save inserts the document or replaces the stored one with the same _id.
        WriteConcernResult ret = coll.Save(data);
        TSDebug.Info3("[TSCollection] Save: " + ret.Response);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Save failed: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return false;
      }
      return true;
    }

    public bool Remove(TSDocumentBase data)
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Remove failed: Null collection"); return false;
      }
      try
      {
        QueryDocument d = new QueryDocument();
        // Only the _id is matched; a null data throws inside the try, so the method returns false.
        d.Add("_id", data._id);
        coll.Remove(d);
      }
      catch (Exception e)
      {
        TSDebug.Err("[TSCollection] Remove failed: " + e.Message);
        TSDebug.Err("[TSCollection] " + e.StackTrace);
        return false;
      }
      return true;
    }

    public void RemoveAll()
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] RemoveAll failed: Null collection"); return;
      }
      // Deletes every document in the collection, and driver errors are not caught.
      coll.RemoveAll();
    }

    public List<T> GetAll()
    {
      if (coll == null)
      {
        TSDebug.Err("[TSCollection] Find failed: Null collection"); return null;
      }

      List<T> ret = new List<T>();

      MongoCursor<T> mongoCursor = coll.FindAllAs<T>();
      if (mongoCursor == null) return null;

      foreach (T data in mongoCursor) ret.Add(data);
      return ret;
    }
  }
}

// TSDatabase/TSCollection documents on the in-memory MongoDB driver stand-in.
extern alias server;

using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using Xunit;

namespace Fenvelin.Network.Tests
{
    /// <summary>
    /// Stored by TSCollection; the _id it inherits from TSDocumentBase is filled in on insert.
    /// </summary>
    public class RuneDoc : server::Fenvelin.Network.TSDocumentBase
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public string Owner { get; set; }
    }

    [Collection("Fenvelin.Network")]
    public class CollectionTests
    {
        [Fact]
        public void CollectionInsertsFindsUpdatesSavesAndRemoves()
        {
            // Reading Root runs NetTestSetup's static constructor, which sets the server config to
            // the Server run type before TSDatabase.Instance is first used.
            Assert.NotNull(NetTestSetup.Root); // server side set up with RUNTYPE Server
            var coll = server::Fenvelin.Network.TSDatabase.Instance.Collection<RuneDoc>("runes");
            // The collection is emptied first, so documents left by an earlier run do not change
            // the counts.
            coll.RemoveAll();
            RuneDoc fire = new RuneDoc { Name = "fire", Level = 1, Owner = "ann" };
            RuneDoc water = new RuneDoc { Name = "water", Level = 2, Owner = "ann" };
            RuneDoc wood = new RuneDoc { Name = "wood", Level = 1, Owner = "bob" };
            Assert.True(coll.Add(fire) && coll.Add(water) && coll.Add(wood));
            // Add gives each new document a fresh ObjectId.
            Assert.NotEqual(ObjectId.Empty, fire._id);
            Assert.Equal(3, coll.Count());

            var query = new Dictionary<string, server::Fenvelin.Network.TSValue>
            {
                { "Owner", new server::Fenvelin.Network.TSValue("ann") }, { "Level", new server::Fenvelin.Network.TSValue(1) }
            };
            // Every pair in the dictionary must match, so only the one document with both that
            // owner and level 1 is found.
            Assert.Equal(new[] { "fire" }, coll.Find(query).Select(d => d.Name));
            Assert.Equal(2, coll.Find("Level", 1).Count);

            // Update changes the field in every matching document, here both documents of the
            // first owner.
            Assert.True(coll.Update("Owner", "ann", "cid"));
            Assert.Equal(new[] { "fire", "water" }, coll.Find("Owner", "cid").Select(d => d.Name));

            water.Level = 5;
            Assert.True(coll.Save(water)); // same _id: replaces
            Assert.Equal(5, coll.FindOne("Name", "water").Level);
            // Save writes the whole object. The Owner read back is the one held by this object,
            // which never saw the earlier Update, not the value Update wrote into the stored copy.
            Assert.Equal("ann", coll.FindOne("Name", "water").Owner); // the saved object's own values
            RuneDoc earth = new RuneDoc { Name = "earth", Level = 3 };
            Assert.True(coll.Save(earth)); // no _id yet: inserts
            Assert.Equal(4, coll.Count());

            Assert.True(coll.Remove(fire));
            Assert.Null(coll.FindOne("Name", "fire"));
            // GetAll keeps insertion order, with the removed document left out.
            Assert.Equal(new[] { "water", "wood", "earth" }, coll.GetAll().Select(d => d.Name));

            NetTestSetup.ClientConfig();
            // With the client config set, the client library's TSDatabase.Instance is null.
            Assert.Null(TSDatabase.Instance); // only a server keeps documents
        }
    }
}

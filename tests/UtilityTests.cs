/*
 * Tests shared helpers: packet writing and reading, stored Local values, DataManager's model
 * registry, DataRow parsing, collection extensions, the object pool, and the path, sprite and
 * network helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Counts each pool callback so the test can tell a new object from a reused one.
    /// </summary>
    private class Pooled : IHeapObjectInterface
    {
        public int inits;
        public int pups;
        public int pushes;

        public void OnInit()
        {
            inits++;
        }

        public void OnPup()
        {
            pups++;
        }

        public void OnPush()
        {
            pushes++;
        }
    }

    private class CarModle : Modle
    {
        public int inits;

        public override void Init()
        {
            inits++;
        }
    }

    /// <summary>
    /// Never added to DataManager, so looking it up must fail.
    /// </summary>
    private class MissingModle : Modle
    {
        public override void Init()
        {
        }
    }

    [Fact]
    public void PacketsReadBackWhatWasWrittenInNetworkOrder()
    {
        MsgGamePacket packet = MsgGamePacket.Allot((PUBLIC_AGREEMENT)258);
        packet.WriteInt(-2);
        packet.WriteUint(4000000000);
        packet.WriteUlong(ulong.MaxValue - 1);
        packet.WriteShort(-300);
        packet.WriteUshort(65000);
        packet.WriteUByte(200);
        packet.WriteByte(-100);
        packet.WriteBool(true);
        packet.WriteFloat(1.5f);
        packet.WriteString("科目二 test");
        byte[] bytes = packet.getBytes();
        Assert.Equal(packet.GetSize(), bytes.Length);
        // The first two bytes are the total length, big-endian, followed by 1, 2 (258 big-endian)
        // and two zero bytes. After those comes -2 written as FF FF FF FE.
        Assert.Equal(new byte[] { (byte)(bytes.Length >> 8), (byte)bytes.Length, 1, 2, 0, 0, 0xFF, 0xFF, 0xFF, 0xFE }, bytes.Take(10));

        MsgPacket received = new MsgPacket();
        received.UpdateData(bytes, 0, bytes.Length);
        Assert.Equal(258, received._cmd);
        Assert.Equal(-2, received.ReadInt());
        Assert.Equal(4000000000, received.ReadUInt());
        Assert.Equal(ulong.MaxValue - 1, received.ReadULong());
        Assert.Equal(-300, received.ReadShort());
        Assert.Equal(65000, received.ReadUShort());
        Assert.Equal(200, received.ReadUByte());
        Assert.Equal(-100, received.ReadByte());
        Assert.True(received.ReadBool());
        Assert.Equal(1.5f, received.ReadFloat());
        Assert.Equal("科目二 test", received.ReadString());
        // Reset must rewind reading to the first value after the header.
        received.Reset();
        Assert.Equal(-2, received.ReadInt());
    }

    [Fact]
    public void LocalValuesAreStoredAndReadAgain()
    {
        int seen = 0;
        // The constructor's value is read back, the setter calls the callback, and a new instance
        // given only the key must read the stored 7.
        LocalInt count = new LocalInt("test.count", 5, v => seen = v);
        Assert.Equal(5, count.Data);
        count.Data = 7;
        Assert.Equal(7, seen);
        Assert.Equal(7, new LocalInt("test.count").Data);

        Assert.True(new LocalBool("test.flag", true).Data);
        LocalBool flag = new LocalBool("test.flag");
        flag.Data = true;
        // A stored true must win over a later constructor given false.
        Assert.True(new LocalBool("test.flag", false).Data);

        DateTime time = new DateTime(2026, 5, 4, 3, 2, 1);
        Assert.Equal(time, new LocalDateTime("test.time", time).Data);
        // The constructor taking the time first is expected to store it under the key.
        new LocalDateTime(time, "test.time");
        Assert.Equal(time, new LocalDateTime("test.time").Data);
    }

    [Fact]
    public void DataManagerInitsItsModlesAndRejectsUnknownOrTwice()
    {
        CarModle modle = new CarModle();
        DataManager.AddModle(modle);
        DataManager.Init();
        Assert.Equal(1, modle.inits);
        Assert.Same(modle, DataManager.GetModle<CarModle>());
        // An unregistered type throws with this message, and adding a second model of the same
        // type throws ArgumentException.
        Assert.Contains("modle not exist", Assert.Throws<Exception>(() => DataManager.GetModle<MissingModle>()).Message);
        Assert.Throws<ArgumentException>(() => DataManager.AddModle(new CarModle()));
    }

    [Fact]
    public void TableCellsParseOrFallBack()
    {
        DataTable table = new DataTable();
        for (int i = 0; i < 5; i++)
        {
            table.Columns.Add();
        }
        // Unparseable cells are expected to give 0, ToBool to match case-sensitively, and empty
        // cells to give null arrays. An empty item inside a list throws.
        DataRow row = table.Rows.Add("12", "-3", "yes", "1,2", "");
        Assert.Equal(12u, row.ToUint(0));
        Assert.Equal(0u, row.ToUint(2));
        Assert.Equal(-3, row.ToInt(1));
        Assert.Equal(0, row.ToInt(2));
        Assert.True(row.ToBool(2, "yes"));
        Assert.False(row.ToBool(2, "Yes"));
        Assert.Equal(new uint[] { 1, 2 }, row.ToUintArray(3, ','));
        Assert.Equal(new[] { 1, 2 }, row.ToIntArray(3, ','));
        Assert.Equal(new[] { "1", "2" }, row.ToStringArray(3, ','));
        Assert.Null(row.ToUintArray(4, ','));
        Assert.Null(row.ToIntArray(4, ','));
        Assert.Null(row.ToStringArray(4, ','));
        Assert.False(row.IsNullRow(5));
        // A row whose five cells are all empty counts as null; the first row does not.
        Assert.True(table.Rows.Add("", "", "", "", "").IsNullRow(5));
        Assert.Throws<Exception>(() => table.Rows.Add("1,,2").ToUintArray(0, ','));
        Assert.Throws<Exception>(() => "x".ParseUint());
        Assert.Throws<Exception>(() => "x".ParseInt());
    }

    [Fact]
    public void CollectionHelpersKeepFirstKeysAndFallBackToDefault()
    {
        string[] names = { "A1", "B1", "A2", "a3" };
        // Keeps the first item for each key. A1 wins over A2, and a3 survives under ordinal
        // comparison but is dropped when case is ignored.
        Assert.Equal(new[] { "A1", "B1", "a3" }, names.Distinct(n => n.Substring(0, 1)));
        Assert.Equal(new[] { "A1", "B1" }, names.Distinct(n => n.Substring(0, 1), StringComparer.OrdinalIgnoreCase));

        Dictionary<string, int> speeds = new Dictionary<string, int> { { "city", 50 } };
        // A missing key returns the default 0 and logs a message naming the key.
        List<string> logs = Game.Logs(() => Assert.Equal(0, speeds.TryGet("highway")));
        Assert.Contains(logs, l => l.Contains("highway"));
        Assert.Equal(50, speeds.TryGet("city"));

        Assert.Null(((List<string>)null).GetLast());
        Assert.Null(new List<string>().GetLast());
        Assert.Equal("b", new List<string> { "a", "b" }.GetLast());
        Assert.EndsWith("所有元素:a b ", Game.Logs(() => new List<string> { "a", "b" }.Log()).Single());
        Assert.EndsWith("所有元素:1 2 ", Game.Logs(() => new[] { 1, 2 }.Log()).Single());
    }

    [Fact]
    public void PoolHandsBackPushedObjects()
    {
        // The first Pop creates the object, calling OnInit and OnPup. Push calls OnPush, and the
        // next Pop returns the same object with only OnPup called again.
        Pooled first = HeapObjectPool<Pooled>.Pop();
        Assert.Equal((1, 1, 0), (first.inits, first.pups, first.pushes));
        HeapObjectPool<Pooled>.Push(first);
        Assert.Equal(1, first.pushes);
        Assert.Same(first, HeapObjectPool<Pooled>.Pop());
        Assert.Equal((1, 2), (first.inits, first.pups));

        Dictionary<string, object> dict = HeapObjectPool.GetSODict();
        dict["gear"] = "D";
        HeapObjectPool.PutSODict(dict);
        // A dictionary put back must come out again, emptied.
        Assert.Same(dict, HeapObjectPool.GetSODict());
        Assert.Empty(dict);
    }

    [Fact]
    public void PathsSpritesAndNetwork()
    {
        Assert.Equal("jar:file://" + Application.dataPath + "!/assets/Excel/a.xlsx", PathTool.ExcelPath("a"));
        Assert.Equal("common_9", GUtil.GetSprite("common_9").name);
        Assert.Null(GUtil.GetSprite("missing"));
        Assert.True(GUtil.IsNetworkConnected());
        // Turns reachability off to see the false result, then restores a reachable value for
        // later tests.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(GUtil.IsNetworkConnected());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}

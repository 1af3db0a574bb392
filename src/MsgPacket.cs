/*
 * Builds and parses binary packets made of a 6-byte header followed by a body, with every number
 * stored in the reverse of BitConverter's byte order, which is big-endian on little-endian hosts.
 * Writers append to the end of one shared byte list, while readers advance read_offset from just
 * past the header. getBytes fills the size and command into the header before handing out a copy,
 * and UpdateData loads a received buffer, takes the command from it and rewinds the reader.
 * MsgGamePacket sets the command once at construction.
 */
using System;
using System.Collections.Generic;
using System.Text;


public class MsgPacket
{
	public ushort _cmd;
	
	/// <summary>
	/// Header length: three ushorts of 2 bytes each, so the body starts at byte 6.
	/// </summary>
	private const int _dataPos = 6;
	protected int read_offset;
	
	protected List<byte> data = new List<byte>();
	 
	public MsgPacket()
	{
		
		// Header placeholders for size, command and the reserved field; getBytes overwrites the
		// first two.
		WriteUshort(0);
		WriteUshort(0);
		WriteUshort(0);
        // Rewinds reads to the body, so a fresh packet read back at once starts at byte 6.
        Reset();
	}
	
	public void Reset()
	{
		read_offset = _dataPos;
	}

	public void SetCmd(PUBLIC_AGREEMENT cmd)
	{
		this._cmd = (ushort)cmd;
	}

	/// <summary>
	/// The header holds the size, then _cmd, then a reserved 0.
	/// </summary>
	public byte[] getBytes(){
		// The size counts the whole list, header included, so an empty packet reports 6 and one
		// with a single WriteInt reports 10; the ushort cast wraps above 65535 bytes.
		byte[] size = BitConverter.GetBytes((ushort)data.Count);
		Reverse(size);
		byte[] cmd = BitConverter.GetBytes(_cmd);
		Reverse(cmd);
		data[0] = size[0];
		data[1] = size[1];
		data[2] = cmd[0];
		data[3] = cmd[1];
		return data.ToArray();
	}
		
	public void UpdateData(byte[] b, int index, int len)
	{
		// Expects b[index..index+len) to hold a whole packet with its header, because the command
		// is taken from bytes 2 and 3 of it.
		data.Clear();
		CopyByte(b, index, len);
		// Jumps to the command field, and Reset then moves reading back to the body.
		read_offset = 2;
		_cmd = ReadUShort();
		Reset();
	}

	public int GetSize()
	{
		return data.Count;
	}
	
	public void CopyByte(byte[] b, int index, int len)
	{
		data.AddRange(new ArraySegment<byte>(b, index, len));
	}

	private void AddByte(byte[] b)
	{
		data.AddRange(b);
	}

	public void WriteUByte (byte val)
	{
		data.Add(val);
	}

	public void WriteByte(sbyte val)
	{
		data.Add((byte)val);
	}

	public void WriteBool(bool able)
	{
		WriteUByte(able ? (byte)1 : (byte)0);
	}

	public void WriteShort(Int16 val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	public void WriteUshort(ushort val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	public void WriteInt(Int32 val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	public void WriteUint(uint val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	public void WriteUlong(ulong val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	public void WriteFloat(float val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	private void WriteDouble(double val)
	{
		WriteReversed(BitConverter.GetBytes(val));
	}

	/// <summary>
	/// A ushort byte count, then the UTF-8 bytes.
	/// </summary>
	public void WriteString(string val)
	{
		// The length prefix counts bytes, not characters, so "é" writes 2 and then two bytes; a
		// length above 65535 wraps in the cast.
		byte[] b = Encoding.UTF8.GetBytes(val);
		WriteUshort((ushort)b.Length);
		AddByte(b);
	}

	private void WriteReversed(byte[] b)
	{
		Reverse(b);
		AddByte(b);
	}

	private byte[] ReadReversed(int len)
	{
		// GetRange throws when fewer than len bytes remain after read_offset.
		byte[] b = data.GetRange(read_offset, len).ToArray();
		read_offset += len;
		Reverse(b);
		return b;
	}

	public bool ReadBool() {
		// Any nonzero byte reads as true, not only the 1 that WriteBool writes.
		if (ReadByte() == 0)
			return false;

		return true;
	}

	public byte ReadUByte(){
		return data[read_offset++];
	}

	public sbyte ReadByte(){
		return (sbyte)data[read_offset++];
	}

	public Int16 ReadShort(){
		return BitConverter.ToInt16(ReadReversed(2), 0);
	}

	public ushort ReadUShort(){
		return BitConverter.ToUInt16(ReadReversed(2), 0);
	}

	public Int32 ReadInt(){
		return BitConverter.ToInt32(ReadReversed(4), 0);
	}

	public uint ReadUInt(){
		return BitConverter.ToUInt32(ReadReversed(4), 0);
	}

	public ulong ReadULong(){
		return BitConverter.ToUInt64(ReadReversed(8), 0);
	}
	
	public float ReadFloat(){
		return BitConverter.ToSingle(ReadReversed(4), 0);
	}

	private double ReadDouble(){
		return BitConverter.ToDouble(ReadReversed(8), 0);
	}

	public string ReadString(){
		int len = ReadUShort();
		// Decodes from a full copy of the list, taking len bytes from read_offset.
		string val = Encoding.UTF8.GetString(data.ToArray(), read_offset, len);
		read_offset += len;
		return val;
	}

	private void Reverse(byte[] b){
		Array.Reverse(b, 0,  b.Length);
	}
}

public class MsgGamePacket : MsgPacket
{
        static MsgGamePacket _self  = null;
        public MsgGamePacket(PUBLIC_AGREEMENT cmd)
            : base()
        {
            packetMsg(cmd);
        }

        public static MsgGamePacket Allot(PUBLIC_AGREEMENT cmd)
        {
            // Each call builds a new packet and replaces the one kept in _self.
            _self = new MsgGamePacket(cmd);
            return _self;
        }
        private void packetMsg(PUBLIC_AGREEMENT cmd)
        {
            _cmd = (ushort)cmd;
        }
}

using System;
using System.Collections.Generic;


public class MsgPacket
{
	public ushort _cmd;
	
	/// <summary>
	/// The header is three ushorts written by the constructor, so reading starts after those 6
	/// bytes.
	/// </summary>
	private const int _dataPos = 6;
	protected int read_offset;
	
	protected List<byte> data = new List<byte>();
	 
	public MsgPacket()
	{
		
		// Reserves the three header ushorts before any payload is written.
		WriteUshort(0);
		WriteUshort(0);
		WriteUshort(0);
        // Reset must follow the header writes so the read cursor points at the payload.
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

	public byte[] getBytes(){
		return null;
	}
		
	public void UpdateData(byte[] b, int index, int len)
	{
	}

	public int GetSize()
	{
		return 0;
	}
	
	public void CopyByte(byte[] b, int index, int len)
	{

	}

	private void AddByte(byte[] b)
	{
		
	}

	public void WriteUByte (byte val)
	{
	}

	public void WriteByte(sbyte val)
	{
	}

	public void WriteBool(bool able)
	{
	}

	public void WriteShort(Int16 val)
	{
	}

	public void WriteUshort(ushort val)
	{
	}

	public void WriteInt(Int32 val)
	{
	}

	public void WriteUint(uint val)
	{
	}

	public void WriteUlong(ulong val)
	{
	}

	public void WriteFloat(float val)
	{
	}

	private void WriteDouble(double val)
	{
	}

	public void WriteString(string val)
	{
	}

	public bool ReadBool() {
		// Any nonzero byte reads as true; only 0 is false.
		if (ReadByte() == 0)
			return false;

		return true;
	}

	public byte ReadUByte(){
		return 0;
	}

	public sbyte ReadByte(){
		return 0;
	}

	public Int16 ReadShort(){
		return 0;
	}

	public ushort ReadUShort(){
		return 0;
	}

	public Int32 ReadInt(){
		return 0;
	}

	public uint ReadUInt(){
		return 0;
	}

	public ulong ReadULong(){
		return 0;
	}
	
	public float ReadFloat(){
		return 0;
	}

	private double ReadDouble(){
		return 0;
	}

	public string ReadString(){
		return "";
	}

	private void Reverse(byte[] b){
		Array.Reverse(b, 0,  b.Length);
	}
}

public class MsgGamePacket : MsgPacket
{
        static MsgGamePacket _self  = null;
        /// <summary>
        /// The constructor stores the command directly in _cmd, the same field SetCmd writes.
        /// </summary>
        public MsgGamePacket(PUBLIC_AGREEMENT cmd)
            : base()
        {
            packetMsg(cmd);
        }

        /// <summary>
        /// Each call makes a new packet and overwrites the static _self, so a packet from an
        /// earlier call is never reused.
        /// </summary>
        public static MsgGamePacket Allot(PUBLIC_AGREEMENT cmd)
        {
            _self = new MsgGamePacket(cmd);
            return _self;
        }
        private void packetMsg(PUBLIC_AGREEMENT cmd)
        {
            _cmd = (ushort)cmd;
        }
}

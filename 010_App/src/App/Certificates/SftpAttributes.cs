using System;


namespace App.Certificates
{
	// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
	internal class SftpAttributes{
	internal long accessTime = 0;
	internal int flags = 0;
	internal int version = 1;
	internal bool isDirectory = false;
	internal long size = 0;
	internal long createTime = 0;
	internal string owner = "";
	internal string group = "";
	internal int permissions = 0;
	internal long modifyTime = 0;
	internal int accessExtension = 0;
	internal long changeTime = 0;
	internal int modifyExtension = 0;
	internal string path= "";
	internal int uid = 0;
	internal int gid = 0;
	internal int extFlags = 0;
	internal string checksum = "";
	internal int mode = 0;
	internal string untranslatedName = "";
	internal SftpAttributes(){}

	internal SftpAttributes(ByteBuffer buffer, int protocolVersion){
		this.flags = buffer.ReadInt32();

		if(protocolVersion >= 4){
			this.version = buffer.ReadByte();
			this.isDirectory = this.version == 2;

		}
		if((this.flags & 1) == 1){
			this.size = buffer.ReadInt64();
		}
		if(protocolVersion >= 6){
			if((this.flags & 1024) == 1024){
				this.createTime = buffer.ReadInt64();
			}

		}
		if(protocolVersion < 4){
			if((this.flags& 2) == 2){
				this.owner = ""+buffer.ReadInt32();
				this.group = ""+ buffer.ReadInt32();	
			}
		}else{
			if((this.flags & 128) == 128){
				this.owner = buffer.ReadPrefixedString();
				this.group = buffer.ReadPrefixedString();
			}
		}
		if((this.flags & 4) == 4){
			this.permissions = buffer.ReadInt32();

			if(protocolVersion < 4){
				this.isDirectory = (this.permissions & 16384) == 16384;
			}
		}


		if(protocolVersion < 4){
			if((this.flags & 8) == 8){
				this.accessTime = buffer.ReadInt32()*MillisPerSecond;
				this.changeTime = buffer.ReadInt32()*MillisPerSecond;
			}
		}
		else{
			if((this.flags & 8) == 8){
				this.accessTime = buffer.ReadInt64()*MillisPerSecond;
				if((this.flags & 256) == 256){
					this.accessExtension = buffer.ReadInt32();
				}
			}
			if((this.flags & 16) == 16){
				this.modifyTime = buffer.ReadInt64()*MillisPerSecond;
				if((this.flags & 256) == 256){
					this.modifyExtension = buffer.ReadInt32();
				}
			}
			if((this.flags & 32) == 32){
				this.changeTime = buffer.ReadInt64()*MillisPerSecond;
				if((this.flags & 256) == 256){
					buffer.ReadInt32();
				}
			}
			if((this.flags & 0x8000) == 0x8000){
				buffer.ReadInt64();
				if((this.flags & 256) == 256){
					buffer.ReadInt32();
				}

			}

			 
		}
		if(protocolVersion >= 4 && (this.flags &64)  == 64){
			this.path = buffer.ReadPrefixedString();	
		}

		if(protocolVersion >= 5 && (this.flags&512)  == 512){
			 this.uid = buffer.ReadInt32();	

			if(protocolVersion >= 6){
				 this.gid = buffer.ReadInt32();
			}
		}

		if(protocolVersion >= 6){

			if((this.flags & 2048) == 2048){
				 this.extFlags = buffer.ReadByte();
			}
			if((this.flags & 4096) == 4096){
				 this.checksum = buffer.ReadPrefixedString();
			}
			if((this.flags & 8192) == 8192){
				 this.mode = buffer.ReadInt32();
			}
			if((this.flags & 16384) == 16384){
				this.untranslatedName = buffer.ReadPrefixedString();
			}
		}

		 
		if((this.flags & ExtendedFlag) == ExtendedFlag){
			int count = buffer.ReadInt32();
			for(int index = 0; index < count; index++){
					
				buffer.ReadPrefixedString();
				buffer.ReadPrefixedString();

			}
		}
	}


	public void WriteTo(ByteBuffer buffer, int protocolVersion){

		int validFlags  = this.flags & 0x7ffe;

		buffer.WriteInt32(validFlags);


		if(protocolVersion >= 4){
			buffer.WriteByte(this.version);

		}
		if(protocolVersion >= 6 && (validFlags & 1024) == 1024){
			buffer.WriteInt64(this.createTime);
		}

		if(protocolVersion < 4){
			if((validFlags & 2)== 2){
				if(this.owner.Length == 0){
					this.owner = "0";
				}
				if(this.group.Length == 0){
					this.group = "0";
				}
				buffer.WriteInt32(int.Parse(this.owner));
				buffer.WriteInt32(int.Parse(this.group));
			}
		}else{
			if((validFlags & 128) == 128){
				buffer.WriteString(this.owner);
				buffer.WriteString(this.group);
			}
		}
		if((validFlags& 4) == 4){
			buffer.WriteInt32(this.permissions);
		}

		if(protocolVersion < 4){
			if((validFlags & 8) == 8){
				buffer.WriteInt32((int)(this.accessTime/MillisPerSecond));
				buffer.WriteInt32((int)(this.changeTime/MillisPerSecond));
			}
		}
		else{
			if((validFlags & 8) == 8){
				buffer.WriteInt64(this.accessTime/MillisPerSecond);
				if((validFlags & 256) == 256){
					buffer.WriteInt32(this.accessExtension);
				}
			}
			if((validFlags & 16) == 16){
				buffer.WriteInt64(this.modifyTime/MillisPerSecond);
				if((validFlags & 256) == 256){
					buffer.WriteInt32(this.modifyExtension);
				}
			}
			if((validFlags & 32) == 32){
				buffer.WriteInt64(this.changeTime/MillisPerSecond);
				if((validFlags & 256) == 256){
					buffer.WriteInt32(this.createExtension);
				}
			}

			 
		}
		if(protocolVersion >= 4 && (validFlags &64)  == 64){
			buffer.WriteString(this.path);	
		}

		if(protocolVersion >= 5 && (validFlags&512)  == 512){
			buffer.WriteInt32(this.uid);	

			if(protocolVersion >= 6){
				buffer.WriteInt32(this.gid);
			}
		}

		if(protocolVersion >= 6){
			if((validFlags& 2048) == 2048){
				buffer.WriteByte( this.extFlags);
			}
			if((validFlags & 4096) == 4096){
				buffer.WriteString(this.checksum);
			}
			if((validFlags & 8192) == 8192){
				buffer.WriteInt32(this.mode);
			}

			if((validFlags & 16384) == 16384){
				buffer.WriteString(this.untranslatedName);
			}
		}
	}



	public string ToText()
	{
		byte [] text = ByteSegments.FromAsciiText("-rwxrwxrwx");

		if(this.isDirectory || this.Version() == 2)
			text[0]=(byte)'d';
		for(int bit=256, index=1; bit > 0; bit/=2,index++)
		{
			if((bit&this.permissions) != bit)
				text[index]=(byte)'-';
		}
		return ByteSegments.ToAsciiText(text);
	}	
	internal int createExtension = 0;

	public int Flags(){return this.flags;}
	public void SetFlags(int value){this.flags=value;}
	public long AccessTimeValue(){return this.accessTime;}
	public void SetAccessTimeValue(long value){this.accessTime=value;}
	public int AccessExtension(){return this.accessExtension;}
	public void SetAccessExtension(int value){this.accessExtension=value;}
	public string Path(){return this.path;}
	public void SetPath(string value){this.path=value;}
	public long CreateTime(){return this.createTime;}
	public void SetCreateTime(long value){this.createTime=value;}
	public int Uid(){return this.uid;}
	public void SetUid(int value){this.uid=value;}
	public int Gid(){return this.gid;}
	public void SetGid(int value){this.gid=value;}
	public long ModifyTime(){return this.modifyTime;}
	public void SetModifyTime(long value){this.modifyTime=value;}
	public int ModifyExtension(){return this.modifyExtension;}
	public void SetModifyExtension(int value){this.modifyExtension=value;}
	public long Size(){return this.size;}
	public void SetSize(long value){size=value;}
	public int Version(){return this.version;}
	public void SetVersion(int value){this.version=value;}
	public string Group(){return this.group;}
	public void SetGroup(string value){this.group=value;}
	public bool IsDirectory(){return this.isDirectory;}
	public int Mode(){return this.mode;}
	public void SetMode(int value){this.mode=value;}
	public string UntranslatedName(){return this.untranslatedName;}
	public void SetUntranslatedName(string value){this.untranslatedName=value;}
	public string Checksum(){return this.checksum;}
	public void SetChecksum(string value){this.checksum=value;}
	public long ChangeTime(){return this.changeTime;}
	public void SetChangeTime(long value){this.changeTime=value;}
	public int CreateExtension(){return this.createExtension;}
	public void SetCreateExtension(int value){this.createExtension=value;}
	public string Owner(){return this.owner;}
	public void SetOwner(string value){this.owner=value;}
	public int Permissions(){return this.permissions;}
	public void SetPermissions(int value){this.permissions=value;}
	public int ExtFlags(){return this.extFlags;}
	public void SetExtFlags(int value){this.extFlags=value;}
	public object Clone(){return MemberwiseClone();}
	public static uint ExtendedFlag = 0x80000000;
	public static long MillisPerSecond = 1000L;
			
	}
}

using System;

namespace App.Certificates
{
	internal sealed class SftpServerHandler:SshTransport{
	public override void B(object owner){
		if(owner is ISftpServerEvents)
		{
			sftpEvents = (ISftpServerEvents)owner;
		}
	}
	private ISftpServerEvents sftpEvents = null;
	public SftpServerHandler(object owner, object container):base(owner,container){
		if(owner is ISftpServerEvents)
		{
			this.sftpEvents = (ISftpServerEvents)owner;
		}
	}
	public new SftpSession SetHostName(string connectionId){
		return (SftpSession)(this.GetConnection(connectionId));
	}
	int protocolVersion = 3;
	string identity = CodecBase.EmptyString;
	public new int Certificate(){return this.protocolVersion;}
	public new void SetPort(int version){
		if(version <= 0)
			version = 1;
		else if(version > 6)
			version = 6;
		this.protocolVersion= version;
	}
	public new string ServerName(){return this.identity;}
	public new void SetIdentity(string value){
		if(value == null)
			value = CodecBase.EmptyString;
		this.identity= value;
	}
	public void SetPathFilters(string connectionId, string[] filters){
		SftpSession session = (SftpSession)(this.GetConnection(connectionId));
		if(session != null)
		{
			session.SetPathFilters(filters);
		}
	}
	protected internal override string ApplyConfig(ChannelOptions option){
		if (option.NameEquals("ProtocolVersion"))
		{
			if (option.IsQuery())
				return CodecBase.EmptyString + Certificate();
			else
				SetPort(option.GetIntValue());
		}
		else
		{
			return base.ApplyConfig(option);
		}
		return CodecBase.EmptyString;
	}
	protected internal override ChannelBase CreateConnection(System.Net.Sockets.Socket socket, string connectionId){
		SftpSession session = new SftpSession(this, socket, connectionId);
		session.SetCertificate(base.Certificate());
		session.SetCompressionAlgorithms(base.ServerName());
		session.SetEncryptionAlgorithms(this.GetEncryptionAlgorithms());
		session.SetKeyExchangeAlgorithms(this.GetKeyExchangeAlgorithms());
		session.SetMacAlgorithms(this.GetMacAlgorithms());
		session.SetHostKeyAlgorithms(this.SupportedAuthMethods());
		session.SetLocalVersion2(this.RemoteVersion());
		session.SetTimeout(this.Certificate());
		session.SetKeyExchangeAlgorithms(this.ServerName());
		return session;
	}
	protected internal override void OnAccepting(string address, int port, bool[] accept){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnConnectionRequest(address,port,accept);
		}
	}
	protected internal override void OnError(string connectionId, int errorCode, string description){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnError(connectionId, errorCode, description);
		}
	}
	public override void OnChannelEof(string connectionId, string channelId){
		base.OnChannelEof(connectionId,channelId);
		this.CloseChannel(channelId);
	}
	public void OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess, string[] availableMethods){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnUserAuthRequest(connectionId,user,service,authMethod,authParam,accept, partialSuccess, availableMethods);
		}
	}
	public override void OnChannelOpenRequest(string connectionId, string channelId, string service, byte[] parameters, bool[] accept){
		this.OnLog(connectionId, "Received open channel request for "+service+" service.");
		if(ByteSegments.EqualsIgnoreCase(service, "session")){
			accept[0] = true;
		}else{
			accept[0] = false;
		}
	}
	public override void OnChannelDataIn(string connectionId, string channelId, byte [] data){
		base.OnChannelDataIn(connectionId,channelId,data);
	}

	public override void OnChannelRequest(string connectionId, string channelId, string requestType, byte [] requestData, bool[] success){
		if(ByteSegments.EqualsIgnoreCase(requestType, "subsystem")){
			ByteBuffer buffer = new ByteBuffer(requestData);
			int messageType = buffer.ReadByte();
			int recipientChannel = buffer.ReadInt32();
			string request = buffer.ReadPrefixedString();
			buffer.ReadBool();
			string subsystem = buffer.ReadPrefixedString();
			SftpSession session = this.SetHostName(connectionId);
			this.OnLog(connectionId, "Received channel request for subsystem "+subsystem+".");

			if(ByteSegments.EqualsIgnoreCase(subsystem, "sftp") && session.GetReadTimeout().Length == 0){
				session.SetBanner(channelId);
				success[0] = true;

			}else{
				this.OnLog(connectionId, "Received channel request for "+requestType+" .");
				success[0] = false;
			}
		}else{
			this.OnLog(connectionId, "Received channel request for "+requestType+" .");
			success[0] = false;
		}
	}
	public override void OnChannelRequested(string connectionId, string channelId, string requestType, byte [] requestData){
		base.OnChannelRequested(connectionId,channelId,requestType,requestData);
	}

	public override void OnServiceRequest(string connectionId, string service, bool[] accept){
			
		this.OnLog(connectionId, "Received request for service "+service+".");
		if(ByteSegments.EqualsIgnoreCase(service, "ssh-userauth")){
			accept[0] = true;
		}else{
			accept[0] = false;
		}
	}
	public override void OnLog(string connectionId, string message){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnLog(connectionId,message);
		}
	}
	public override void OnChannelClosed(string connectionId, SshChannel channel){
		base.OnChannelClosed(connectionId,channel);
		this.I(false,false);
				
	}
	protected internal override void OnDisconnected(string connectionId, int statusCode, string description){
		base.OnDisconnected(connectionId,statusCode,description);
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnConnected(connectionId,statusCode,description);
		}
	}
	protected internal override void OnConnectionDropped(string connectionId, int statusCode, string description){
		base.OnConnectionDropped(connectionId,statusCode,description);
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnDisconnected(connectionId,statusCode,description);
		}
	}
	public void OnResolvePath(string connectionId, string user, string path, int control, string[] realPath, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnResolvePath(connectionId,user,path,control,realPath,result);
		}
	}
		
	public void OnRemoveFile(string connectionId, string user, string path, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnRemoveFile(connectionId,user,path,result);
		}
	}
	public void OnRemoveDirectory(string connectionId, string user, string path, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnRemoveDirectory(connectionId,user,path,result);
		}
	}
	public void OnGetAttributes(string connectionId, string user, string path, int control, SftpAttributes attributes, int[] result){
		if(this.sftpEvents != null)
		{
			int[] fileType=new int[]{attributes.Version()};
			long[] size=new long[]{attributes.Size()};
			string[] owner=new string[]{attributes.Owner()};
			string[] group=new string[]{attributes.Group()};
			int[] permissions=new int[]{attributes.Permissions()};
			long[] accessTime=new long[]{attributes.AccessTimeValue()};
			long[] modifyTime=new long[]{attributes.ModifyTime()};
			long[] changeTime=new long[]{attributes.ChangeTime()};
			int[] uid=new int[]{attributes.Uid()};
			int[] gid=new int[]{attributes.Gid()};
			string[] extra=new string[]{AttributeCodec.pV(attributes)};
			this.sftpEvents.OnGetAttributes(connectionId,user,path,control,fileType,size,owner,group,permissions,accessTime,modifyTime,changeTime,uid,gid,extra,result);
			if(result[0] == 0)
			{
				attributes.SetVersion(fileType[0]);
				attributes.SetSize(size[0]);
				attributes.SetOwner(owner[0]);
				attributes.SetGroup(group[0]);
				attributes.SetPermissions(permissions[0]);
				attributes.SetAccessTimeValue(accessTime[0]);
				attributes.SetModifyTime(modifyTime[0]);
				attributes.SetChangeTime(changeTime[0]);
				attributes.SetUid(uid[0]);
				attributes.SetGid(gid[0]);
				AttributeCodec.Jg(attributes, extra[0]);
			}
		}
	}
	public void OnSetAttributes(string connectionId, string user, string path, SftpAttributes attributes, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnSetAttributes(connectionId,user,path,attributes.Version(),attributes.Size(),attributes.Owner(),attributes.Group(),attributes.Permissions(),attributes.AccessTimeValue(),attributes.ModifyTime(),attributes.ChangeTime(),attributes.Uid(),attributes.Gid(),AttributeCodec.pV(attributes),result);
		}
	}
	public void OnCloseHandle(string connectionId, string user, string path, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnCloseFile(connectionId,user,path,result);
		}
	}

	public void OnMakeDirectory(string connectionId, string user, string path, SftpAttributes attributes, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnMakeDirectory(connectionId,user,path,attributes.Version(),attributes.Size(),attributes.Owner(),attributes.Group(),attributes.Permissions(),attributes.AccessTimeValue(),attributes.ModifyTime(),attributes.ChangeTime(),attributes.Uid(),attributes.Gid(), AttributeCodec.pV(attributes),result);
		}
	}
	public void OnOpenFile(string connectionId, string user, string path, int desiredAccess, int openFlags, SftpAttributes attributes, string[] handle, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnFileOpen(connectionId,user,path,desiredAccess,openFlags,attributes.Version(),attributes.Size(),attributes.Owner(),attributes.Group(),attributes.Permissions(),attributes.AccessTimeValue(),attributes.ModifyTime(),attributes.ChangeTime(),attributes.Uid(),attributes.Gid(), AttributeCodec.pV(attributes),handle, result);
		}
	}
	public void OnReadFile(string connectionId, string user, string handle, long offset, int length, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnFileRead(connectionId,user,handle,offset,length,result);
		}
	}

	public void OnWriteFile(string connectionId, string user, string handle, long offset, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnFileWrite(connectionId,user,handle,offset,result);
		}
	}
	public void OnRenameFile(string connectionId, string user, string path, string newPath, int renameFlags, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnRename(connectionId,user,path,newPath,renameFlags,result);
		}
	}

	public void OnOpenDirectory(string connectionId, string user, string path, int[] result){
		if(this.sftpEvents != null)
		{
			this.sftpEvents.OnOpenDirectory(connectionId,user,path,result);
		}
	}
}

}

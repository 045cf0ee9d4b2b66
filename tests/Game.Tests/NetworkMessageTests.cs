/*
 * Checks that login messages keep their wire format: an outgoing login written by ProtoLoader is
 * read back through a server-side contract declared here, a login result survives a write and
 * read, and a result code outside its enum is expected to make the write throw.
 */
using System;
using System.IO;
using ProtoBuf;
using ProtoSerializableClasses;
using Xunit;

public class NetworkMessageTests
{
	[Fact]
	public void LoginMessageAndResultRoundTripThroughProtoLoader()
	{
		var login = new OutProtoLoginViaFacebook("fb-1", "token-1", "device-1", "key-1");
		// The client only writes its Out messages; the server reads them with the same field numbers.
		var loginBack = ProtoBuf.Serializer.Deserialize<LoginSeenByServer>(new MemoryStream(ProtoLoader.Serialize(login)));
		Assert.Equal(new[] { "fb-1", "token-1", "device-1", "key-1" },
			new[] { loginBack.fbUserId, loginBack.fbAccessToken, loginBack.deviceId, loginBack.loginRequestKey });

		var result = new InProtoLoginResult { result = InProtoLoginResult.LoginResult.UserBanned, loginRequestKey = "key-1", token = "t" };
		var resultBack = ProtoLoader.Deserialize<InProtoLoginResult>(ProtoLoader.Serialize(result));
		Assert.Equal(InProtoLoginResult.LoginResult.UserBanned, resultBack.result);
		Assert.Equal("key-1", resultBack.loginRequestKey);
		Assert.Equal("t", resultBack.token);
	}

	[Fact]
	public void ResultCodeOutsideItsEnumIsRefusedOnWrite()
	{
		// The cast makes a value the enum does not name, and the test passes on any exception
		// thrown during the write.
		var result = new InProtoLoginResult { result = (InProtoLoginResult.LoginResult)9 };
		Assert.ThrowsAny<Exception>(() => ProtoLoader.Serialize(result));
	}
}

[ProtoContract]
public class LoginSeenByServer
{
	[ProtoMember(1)] public string fbUserId;
	[ProtoMember(2)] public string fbAccessToken;
	[ProtoMember(3)] public string deviceId;
	[ProtoMember(4)] public string loginRequestKey;
}

/*
 * Defines protobuf-net message contracts: wrapper classes that copy Unity vectors, quaternions,
 * colors, transforms and colliders into tagged float fields, and a set of outgoing message classes
 * built from those wrappers and plain values. Data enters a wrapper through a constructor or
 * implicit operator. It leaves through an implicit operator back to the Unity value type, or
 * through a SetValue method that writes onto an existing component. The outgoing message classes
 * hold no logic beyond constructors that copy their arguments into fields. Every serialized field
 * carries a ProtoMember number, and that number, not the field name, identifies it on the wire.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;


namespace ProtoSerializableClasses
{
	/// <summary>
	/// Two-float wrapper for Vector2. It also accepts and produces Vector3 by dropping or
	/// zero-filling z, so a Vector3 (1, 2, 3) sent through it comes back as (1, 2, 0).
	/// </summary>
	[ProtoContract]public class ProtoVector2
	{
		/// <summary>
		/// Tags 1 and 2 are the wire identity of x and y; renumbering them breaks reading of data
		/// encoded with the old numbers, while renaming the fields does not.
		/// </summary>
		[ProtoMember(1)]public float x;
		[ProtoMember(2)]public float y;

		public ProtoVector2()
		{
			this.x = 0f;
			this.y = 0f;
		}
		public ProtoVector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public ProtoVector2(Vector2 v)
		{
			this.x = v.x;
			this.y = v.y;
		}
		/// <summary>
		/// Only x and y are kept; z is discarded.
		/// </summary>
		public ProtoVector2(Vector3 v)
		{
			this.x = v.x;
			this.y = v.y;
		}
		/// <summary>
		/// Reads v.x and v.y directly, so converting a null wrapper throws NullReferenceException,
		/// as do the other wrapper-to-Unity operators in this file.
		/// </summary>
		public static implicit operator Vector2(ProtoVector2 v)
		{
			return new Vector2(v.x, v.y);
		}
		/// <summary>
		/// z is always 0 here, whatever the wrapper was built from.
		/// </summary>
		public static implicit operator Vector3(ProtoVector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}
		public static implicit operator ProtoVector2(Vector2 v)
		{
			return new ProtoVector2(v);
		}
		public static implicit operator ProtoVector2(Vector3 v)
		{
			return new ProtoVector2(v);
		}
	}

	/// <summary>
	/// Three-float wrapper for Vector3, convertible to and from Vector2 and Vector3.
	/// </summary>
	[ProtoContract]public class ProtoVector3
	{
		[ProtoMember(1)]public float x;
		[ProtoMember(2)]public float y;
		[ProtoMember(3)]public float z;

		public ProtoVector3()
		{
			this.x = 0f;
			this.y = 0f;
			this.z = 0f;
		}
		public ProtoVector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		/// <summary>
		/// A Vector2 source has no z, so z is set to 0.
		/// </summary>
		public ProtoVector3(Vector2 v)
		{
			this.x = v.x;
			this.y = v.y;
			this.z = 0f;
		}
		public ProtoVector3(Vector3 v)
		{
			this.x = v.x;
			this.y = v.y;
			this.z = v.z;
		}
		/// <summary>
		/// Narrowing conversion: z is dropped, so (1, 2, 3) becomes (1, 2).
		/// </summary>
		public static implicit operator Vector2(ProtoVector3 v)
		{
			return new Vector2(v.x, v.y);
		}
		public static implicit operator Vector3(ProtoVector3 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}
		public static implicit operator ProtoVector3(Vector2 v)
		{
			return new ProtoVector3(v);
		}
		public static implicit operator ProtoVector3(Vector3 v)
		{
			return new ProtoVector3(v);
		}
	}

	/// <summary>
	/// Four-float wrapper for Vector4 that also takes Vector2 and Vector3, zero-filling the
	/// components they lack.
	/// </summary>
	[ProtoContract]public class ProtoVector4
	{
		[ProtoMember(1)]public float x;
		[ProtoMember(2)]public float y;
		[ProtoMember(3)]public float z;
		[ProtoMember(4)]public float w;

		public ProtoVector4()
		{
			this.x = 0f;
			this.y = 0f;
			this.z = 0f;
			this.w = 0f;
		}
		public ProtoVector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		/// <summary>
		/// z and w become 0; for example (4, 5) is stored as (4, 5, 0, 0).
		/// </summary>
		public ProtoVector4(Vector2 v)
		{
			this.x = v.x;
			this.y = v.y;
			this.z = 0f;
			this.w = 0f;
		}
		/// <summary>
		/// w becomes 0; x, y and z are copied.
		/// </summary>
		public ProtoVector4(Vector3 v)
		{
			this.x = v.x;
			this.y = v.y;
			this.z = v.z;
			this.w = 0f;
		}
		public ProtoVector4(Vector4 v)
		{
			this.x = v.x;
			this.y = v.y;
			this.z = v.z;
			this.w = v.w;
		}
		/// <summary>
		/// Drops z and w.
		/// </summary>
		public static implicit operator Vector2(ProtoVector4 v)
		{
			return new Vector2(v.x, v.y);
		}
		/// <summary>
		/// Drops w.
		/// </summary>
		public static implicit operator Vector3(ProtoVector4 v)
		{
			return new Vector3(v.x, v.y, v.z);
		}
		public static implicit operator Vector4(ProtoVector4 v)
		{
			return new Vector4(v.x, v.y, v.z, v.w);
		}
		public static implicit operator ProtoVector4(Vector2 v)
		{
			return new ProtoVector4(v);
		}
		public static implicit operator ProtoVector4(Vector3 v)
		{
			return new ProtoVector4(v);
		}
		public static implicit operator ProtoVector4(Vector4 v)
		{
			return new ProtoVector4(v);
		}
	}

	/// <summary>
	/// Stores the four raw quaternion components, not Euler angles, and never normalizes them; the
	/// values sent are exactly the values read back.
	/// </summary>
	[ProtoContract]public class ProtoQuaternion
	{
		[ProtoMember(1)]public float x;
		[ProtoMember(2)]public float y;
		[ProtoMember(3)]public float z;
		[ProtoMember(4)]public float w;

		/// <summary>
		/// The default is Quaternion.identity, (0, 0, 0, 1), not all zeros, so an unset rotation
		/// still converts to a valid no-rotation quaternion.
		/// </summary>
		public ProtoQuaternion()
		{
			Quaternion q = Quaternion.identity;
			this.x = q.x;
			this.y = q.y;
			this.z = q.z;
			this.w = q.w;
		}
		public ProtoQuaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		public ProtoQuaternion(Quaternion q)
		{
			this.x = q.x;
			this.y = q.y;
			this.z = q.z;
			this.w = q.w;
		}
		/// <summary>
		/// Treats the vector as Euler angles in degrees and stores the resulting quaternion; for
		/// example (0, 90, 0) stores roughly (0, 0.7071, 0, 0.7071).
		/// </summary>
		public ProtoQuaternion(Vector3 euler)
		{
			Quaternion q = Quaternion.Euler(euler);
			this.x = q.x;
			this.y = q.y;
			this.z = q.z;
			this.w = q.w;
		}
		public static implicit operator Quaternion(ProtoQuaternion q)
		{
			return new Quaternion(q.x, q.y, q.z, q.w);
		}
		public static implicit operator ProtoQuaternion(Quaternion q)
		{
			return new ProtoQuaternion(q);
		}
		/// <summary>
		/// Any Vector3 assigned where a ProtoQuaternion is expected goes through Quaternion.Euler,
		/// so the vector is read as degrees, never as x, y, z components.
		/// </summary>
		public static implicit operator ProtoQuaternion(Vector3 euler)
		{
			return new ProtoQuaternion(euler);
		}
	}

	/// <summary>
	/// Color wrapper holding float channels, so Color values are stored without rounding and
	/// Color32 values are scaled into the 0 to 1 range.
	/// </summary>
	[ProtoContract]public class ProtoColor
	{
		[ProtoMember(1)]public float r;
		[ProtoMember(2)]public float g;
		[ProtoMember(3)]public float b;
		[ProtoMember(4)]public float a;

		/// <summary>
		/// The default is opaque white (1, 1, 1, 1), not black or transparent.
		/// </summary>
		public ProtoColor()
		{
			this.r = 1f;
			this.g = 1f;
			this.b = 1f;
			this.a = 1f;
		}
		public ProtoColor(Color c)
		{
			this.r = c.r;
			this.g = c.g;
			this.b = c.b;
			this.a = c.a;
		}
		/// <summary>
		/// Each byte channel is divided by 255, so 128 becomes about 0.502 and 255 becomes 1.
		/// </summary>
		public ProtoColor(Color32 c)
		{
			this.r = c.r/255f;
			this.g = c.g/255f;
			this.b = c.b/255f;
			this.a = c.a/255f;
		}
		/// <summary>
		/// No clamping on this path, so channels above 1 or below 0 pass through unchanged.
		/// </summary>
		public static implicit operator Color(ProtoColor c)
		{
			return new Color(c.r, c.g, c.b, c.a);
		}
		public static implicit operator Color32(ProtoColor c)
		{
			// Each channel is clamped to 0 to 1, multiplied by 255 and cast to byte, which
			// truncates: 0.5 gives 127.5 and then 127, 1.2 clamps to 1 and gives 255, and -0.3
			// clamps to 0.
			return new Color32((byte)(Mathf.Clamp01(c.r)*255f), (byte)(Mathf.Clamp01(c.g)*255f), (byte)(Mathf.Clamp01(c.b)*255f), (byte)(Mathf.Clamp01(c.a)*255f));
		}
		public static implicit operator ProtoColor(Color c)
		{
			return new ProtoColor(c);
		}
		public static implicit operator ProtoColor(Color32 c)
		{
			return new ProtoColor(c);
		}
	}

	/// <summary>
	/// Snapshot of a Transform that stores world and local position and rotation, plus local scale
	/// and local Euler angles, each as its own wrapper.
	/// </summary>
	[ProtoContract]public class ProtoTransform
	{
		[ProtoMember(1)]public ProtoVector3 position;
		[ProtoMember(2)]public ProtoVector3 localPosition;
		[ProtoMember(3)]public ProtoQuaternion rotation;
		[ProtoMember(4)]public ProtoQuaternion localRotation;
		[ProtoMember(5)]public ProtoVector3 localScale;
		[ProtoMember(6)]public ProtoVector3 localEulerAngles;

		/// <summary>
		/// Every member is a fresh wrapper, so none is null; localScale is zero and both rotations
		/// are identity, so applying a default instance with SetValue sets scale to zero.
		/// </summary>
		public ProtoTransform()
		{
			this.position = new ProtoVector3();
			this.localPosition = new ProtoVector3();
			this.rotation = new ProtoQuaternion();
			this.localRotation = new ProtoQuaternion();
			this.localScale = new ProtoVector3();
			this.localEulerAngles = new ProtoVector3();
		}
		/// <summary>
		/// Each assignment goes through an implicit operator and builds a new wrapper, so later
		/// changes to the Transform do not alter the snapshot; a null t throws
		/// NullReferenceException.
		/// </summary>
		public ProtoTransform(Transform t)
		{
			this.position = t.position;
			this.localPosition = t.localPosition;
			this.rotation = t.rotation;
			this.localRotation = t.localRotation;
			this.localScale = t.localScale;
			// localEulerAngles is a Vector3 assigned to a ProtoVector3 field, so it is stored as
			// three angle values, not converted to a quaternion.
			this.localEulerAngles = t.localEulerAngles;
		}
		/// <summary>
		/// Writes the snapshot onto an existing Transform in a fixed order in which later local
		/// values override earlier world values. A null wrapper field throws partway through, after
		/// the earlier fields have already been applied.
		/// </summary>
		public void SetValue(Transform t)
		{
			t.position = position;
			// Setting localPosition after position overrides it, so the final placement is the
			// stored local position relative to the Transform's current parent.
			t.localPosition = localPosition;
			t.rotation = rotation;
			t.localRotation = localRotation;
			t.localScale = localScale;
			// Written last, so the stored Euler angles decide the final local rotation, overriding
			// both rotation and localRotation set just above.
			t.localEulerAngles = localEulerAngles;
		}
		public static implicit operator ProtoTransform(Transform t)
		{
			return new ProtoTransform(t);
		}
	}

	/// <summary>
	/// Snapshot of a BoxCollider's trigger flag, center and size; it has only the constructor
	/// taking a collider.
	/// </summary>
	[ProtoContract]public class ProtoBoxCollider
	{
		[ProtoMember(1)]public bool isTrigger;
		[ProtoMember(2)]public ProtoVector3 center;
		[ProtoMember(3)]public ProtoVector3 size;

		public ProtoBoxCollider(BoxCollider c)
		{
			this.isTrigger = c.isTrigger;
			this.center = c.center;
			this.size = c.size;
		}
		/// <summary>
		/// Writes the stored values onto an existing collider; center and size convert back to
		/// Vector3 through the ProtoVector3 operator.
		/// </summary>
		public void SetValue(BoxCollider c)
		{
			c.isTrigger = isTrigger;
			c.center = center;
			c.size = size;
		}
		public static implicit operator ProtoBoxCollider(BoxCollider c)
		{
			return new ProtoBoxCollider(c);
		}
	}

	/// <summary>
	/// Snapshot of a SphereCollider's trigger flag, center and radius, applied back through
	/// SetValue.
	/// </summary>
	[ProtoContract]public class ProtoSphereCollider
	{
		[ProtoMember(1)]public bool isTrigger;
		[ProtoMember(2)]public ProtoVector3 center;
		[ProtoMember(3)]public float radius;

		public ProtoSphereCollider(SphereCollider c)
		{
			this.isTrigger = c.isTrigger;
			this.center = c.center;
			this.radius = c.radius;
		}
		public void SetValue(SphereCollider c)
		{
			c.isTrigger = isTrigger;
			c.center = center;
			c.radius = radius;
		}
		public static implicit operator ProtoSphereCollider(SphereCollider c)
		{
			return new ProtoSphereCollider(c);
		}
	}

	/// <summary>
	/// Snapshot of a CapsuleCollider's shape, applied back through SetValue in the same way as the
	/// other collider wrappers.
	/// </summary>
	[ProtoContract]public class ProtoCapsuleCollider
	{
		[ProtoMember(1)]public bool isTrigger;
		[ProtoMember(2)]public ProtoVector3 center;
		/// <summary>
		/// Unity's capsule axis index: 0 for X, 1 for Y, 2 for Z.
		/// </summary>
		[ProtoMember(3)]public int direction;
		[ProtoMember(4)]public float height;
		[ProtoMember(5)]public float radius;

		public ProtoCapsuleCollider(CapsuleCollider c)
		{
			this.isTrigger = c.isTrigger;
			this.center = c.center;
			this.direction = c.direction;
			this.height = c.height;
			this.radius = c.radius;
		}
		public void SetValue(CapsuleCollider c)
		{
			c.isTrigger = isTrigger;
			c.center = center;
			c.direction = direction;
			c.height = height;
			c.radius = radius;
		}
		public static implicit operator ProtoCapsuleCollider(CapsuleCollider c)
		{
			return new ProtoCapsuleCollider(c);
		}
	}

	/// <summary>
	/// The classes from here on are payloads whose constructors copy their arguments into tagged
	/// fields with no validation; null strings and arrays are stored as given.
	/// </summary>
	[ProtoContract]public class OutProtoApplicationBackgroundActivity
	{
		[ProtoMember(1)]public bool state;
		public OutProtoApplicationBackgroundActivity(bool state)
		{
			this.state = state;
		}
	}

	[ProtoContract]public class OutProtoActivateUser
	{
		[ProtoMember(1)]public string token;
		[ProtoMember(2)]public string deviceId;
		public OutProtoActivateUser(string token, string deviceId)
		{
			this.token = token;
			this.deviceId = deviceId;
		}
	}

	[ProtoContract]public class OutProtoLoginVia4Game
	{
		[ProtoMember(1)]public string signInCode;
		[ProtoMember(2)]public string signature;
		[ProtoMember(3)]public string deviceId;
		[ProtoMember(4)]public string loginRequestKey;
		public OutProtoLoginVia4Game(string signInCode, string signature, string deviceId, string loginRequestKey)
		{
			this.signInCode = signInCode;
			this.signature = signature;
			this.deviceId = deviceId;
			this.loginRequestKey = loginRequestKey;
		}
	}

	[ProtoContract]public class OutProtoLogoutVia4Game
	{
		[ProtoMember(1)]public string signInCode;
		[ProtoMember(2)]public string deviceId;
		public OutProtoLogoutVia4Game(string signInCode, string deviceId)
		{
			this.signInCode = signInCode;
			this.deviceId = deviceId;
		}
	}

	[ProtoContract]public class OutProtoLoginViaFacebook
	{
		[ProtoMember(1)]public string fbUserId;
		[ProtoMember(2)]public string fbAccessToken;
		[ProtoMember(3)]public string deviceId;
		[ProtoMember(4)]public string loginRequestKey;
		public OutProtoLoginViaFacebook(string fbUserId, string fbAccessToken, string deviceId, string loginRequestKey)
		{
			this.fbUserId = fbUserId;
			this.fbAccessToken = fbAccessToken;
			this.deviceId = deviceId;
			this.loginRequestKey = loginRequestKey;
		}
	}

	[ProtoContract]public class OutProtoLogoutViaFacebook
	{
		[ProtoMember(1)]public string fbUserId;
		[ProtoMember(2)]public string deviceId;
		public OutProtoLogoutViaFacebook(string fbUserId, string deviceId)
		{
			this.fbUserId = fbUserId;
			this.deviceId = deviceId;
		}
	}

	[ProtoContract]public class OutProtoPlayerProfileChanged
	{
		[ProtoMember(1)]public ProtoPlayerProfile profile;
		[ProtoMember(2)]public ProtoReason[] goldReasonList;
		[ProtoMember(3)]public ProtoReason[] runeReasonList;
		[ProtoMember(4)]public string lastChangeData;

		/// <summary>
		/// Reads three fixed keys from the dictionary, so a missing key throws
		/// KeyNotFoundException, a value of another type throws InvalidCastException, and a null
		/// "currentData" throws on ToString.
		/// </summary>
		public OutProtoPlayerProfileChanged(Dictionary<string, object> data)
		{
			this.profile = new ProtoPlayerProfile(data);
			this.goldReasonList = (ProtoReason[])data["goldReasons"];
			this.runeReasonList = (ProtoReason[])data["runeReasons"];
			this.lastChangeData = data["currentData"].ToString();
		}
	}

	[ProtoContract]public class OutProtoPlayerProfileRewrite
	{
		[ProtoMember(1)]public ProtoPlayerProfile profile;
		[ProtoMember(2)]public string lastChangeData;

		/// <summary>
		/// Like the changed-profile message but without the reason lists; a missing "currentData"
		/// key throws.
		/// </summary>
		public OutProtoPlayerProfileRewrite(Dictionary<string, object> data)
		{
			this.profile = new ProtoPlayerProfile(data);
			this.lastChangeData = data["currentData"].ToString();
		}
	}

	[ProtoContract]public class OutProtoGetFriendsProgress
	{
		[ProtoMember(1)]public string[] userFbIds;

		/// <summary>
		/// Stores the caller's array reference, so changes to that array before serialization
		/// appear in the message.
		/// </summary>
		public OutProtoGetFriendsProgress(string[] userFbIds)
		{
			this.userFbIds = userFbIds;
		}
	}

	[ProtoContract]public class OutProtoCurrentGameId
	{
		[ProtoMember(1)]public int gameId;

		public OutProtoCurrentGameId(int gameId)
		{
			this.gameId = gameId;
		}
	}

	[ProtoContract]public class OutProtoConfirmOrderDelivery
	{
		[ProtoMember(1)]public string productId;

		public OutProtoConfirmOrderDelivery(string productId)
		{
			this.productId = productId;
		}
	}

	[ProtoContract]public class OutProtoFindMultiplayerGame
	{
		[ProtoMember(1)]public ProtoUserInfo userInfo;

		/// <summary>
		/// Builds the user info from the separate values and always passes -1 as its last argument.
		/// </summary>
		public OutProtoFindMultiplayerGame(string userName, int heroLevel, int heroExperience, int heroExperienceToNextLevel, int heroType, int winnedGameCount)
		{
			this.userInfo = new ProtoUserInfo(userName, heroLevel, heroExperience, heroExperienceToNextLevel, heroType, winnedGameCount, -1);
		}
		public OutProtoFindMultiplayerGame(ProtoUserInfo userInfo)
		{
			this.userInfo = userInfo;
		}
	}

	/// <summary>
	/// Has no ProtoMember fields, so it serializes with no field data.
	/// </summary>
	[ProtoContract]public class OutProtoCancelFindMultiplayerGame
	{
		public OutProtoCancelFindMultiplayerGame()
		{
		}
	}

	[ProtoContract]public class OutProtoFindCooperativeGame
	{
		[ProtoMember(1)]public ProtoUserInfo userInfo;

		public OutProtoFindCooperativeGame(ProtoUserInfo userInfo)
		{
			this.userInfo = userInfo;
		}
		public OutProtoFindCooperativeGame(string userName, int heroLevel, int heroExperience, int heroExperienceToNextLevel, int heroType, int winnedGameCount)
		{
			this.userInfo = new ProtoUserInfo(userName, heroLevel, heroExperience, heroExperienceToNextLevel, heroType, winnedGameCount, -1);
		}
	}

	/// <summary>
	/// Has no ProtoMember fields, so it serializes with no field data.
	/// </summary>
	[ProtoContract]public class OutProtoCancelFindCooperativeGame
	{
		public OutProtoCancelFindCooperativeGame()
		{
		}
	}

	[ProtoContract]public class OutProtoChatMessage
	{
		[ProtoMember(1)]public string userName;
		[ProtoMember(2)]public string message;

		public OutProtoChatMessage(string userName, string message)
		{
			this.userName = userName;
			this.message = message;
		}
	}

	[ProtoContract]public class OutProtoMainHeroSpawned
	{
		[ProtoMember(1)]public int uniquePersonId;
		[ProtoMember(2)]public int heroType;
		[ProtoMember(3)]public int health;
		[ProtoMember(4)]public int mana;
		[ProtoMember(5)]public int experience;
		[ProtoMember(6)]public int level;
		[ProtoMember(7)]public ProtoPersonPosition spawnPosition;
		[ProtoMember(8)]public string[] abilitiesData;
		[ProtoMember(9)]public float visualRange;

		/// <summary>
		/// personId is stored twice, as uniquePersonId and inside spawnPosition; moveSpeed and
		/// currentMoveSpeed are kept only inside spawnPosition.
		/// </summary>
		public OutProtoMainHeroSpawned(int personId, int heroType, int health, int mana, int experience, int level, Vector3 position, float moveSpeed, float currentMoveSpeed, string[] abilitiesData, float visualRange)
		{
			this.uniquePersonId = personId;
			this.heroType = heroType;
			this.health = health;
			this.mana = mana;
			this.experience = experience;
			this.level = level;
			this.spawnPosition = new ProtoPersonPosition(personId, position, moveSpeed, currentMoveSpeed);
			this.abilitiesData = abilitiesData;
			this.visualRange = visualRange;
		}
	}

	[ProtoContract]public class OutProtoMainHeroIsDead
	{
		[ProtoMember(1)]public int personId;

		public OutProtoMainHeroIsDead(int personId)
		{
			this.personId = personId;
		}
	}

	[ProtoContract]public class OutProtoEnemyIsDead
	{
		[ProtoMember(1)]public int personId;

		public OutProtoEnemyIsDead(int personId)
		{
			this.personId = personId;
		}
	}

	[ProtoContract]public class OutProtoAttackTargetChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int targetId;

		public OutProtoAttackTargetChanged(int personId, int targetId)
		{
			this.personId = personId;
			this.targetId = targetId;
		}
	}

	[ProtoContract]public class OutProtoAimOfPersecutionChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int targetId;

		public OutProtoAimOfPersecutionChanged(int personId, int targetId)
		{
			this.personId = personId;
			this.targetId = targetId;
		}
	}

	[ProtoContract]public class OutProtoMoveDestination
	{
		[ProtoMember(1)]public ProtoPersonPosition destination;

		public OutProtoMoveDestination(ProtoPersonPosition destination)
		{
			this.destination = destination;
		}
		/// <summary>
		/// Wraps the separate values in a new position object, giving the same result as passing
		/// that object to the other constructor.
		/// </summary>
		public OutProtoMoveDestination(int personId, Vector3 position, float speed, float currentSpped)
		{
			this.destination = new ProtoPersonPosition(personId, position, speed, currentSpped);
		}
	}

	[ProtoContract]public class OutProtoAttackHitResult
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public string message;
		[ProtoMember(3)]public ProtoColor color;

		/// <summary>
		/// The color is copied into a new ProtoColor, so later changes to the caller's Color do not
		/// affect the message.
		/// </summary>
		public OutProtoAttackHitResult(int personId, string message, Color color)
		{
			this.personId = personId;
			this.message = message;
			this.color = new ProtoColor(color);
		}
	}

	[ProtoContract]public class OutProtoSendDamage
	{
		[ProtoMember(1)]public int aggressorId;
		[ProtoMember(2)]public int targetId;
		[ProtoMember(3)]public int damageType;
		[ProtoMember(4)]public float amount;

		public OutProtoSendDamage(int aggressorId, int targetId, int damageType, float amount)
		{
			this.aggressorId = aggressorId;
			this.targetId = targetId;
			this.damageType = damageType;
			this.amount = amount;
		}
	}

	[ProtoContract]public class OutProtoPlayAttackAnimation
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int attackType;

		public OutProtoPlayAttackAnimation(int personId, int attackType)
		{
			this.personId = personId;
			this.attackType = attackType;
		}
	}

	[ProtoContract]public class OutProtoHeroUseAbility
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int attackType;

		public OutProtoHeroUseAbility(int personId, int attackType)
		{
			this.personId = personId;
			this.attackType = attackType;
		}
	}

	[ProtoContract]public class OutProtoAddEffect
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int effectId;

		public OutProtoAddEffect(int personId, int effectId)
		{
			this.personId = personId;
			this.effectId = effectId;
		}
	}

	[ProtoContract]public class OutProtoRemoveEffect
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int effectId;

		public OutProtoRemoveEffect(int personId, int effectId)
		{
			this.personId = personId;
			this.effectId = effectId;
		}
	}

	[ProtoContract]public class OutProtoReadyToStart
	{
		[ProtoMember(1)]public int gameId;

		public OutProtoReadyToStart(int gameId)
		{
			this.gameId = gameId;
		}
	}

	[ProtoContract]public class OutProtoPersonCreatedOnMap
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int personType;
		[ProtoMember(3)]public ProtoVector3 spawnPosition;

		/// <summary>
		/// The Vector3 goes through the implicit operator and becomes a new ProtoVector3.
		/// </summary>
		public OutProtoPersonCreatedOnMap(int personId, int personType, Vector3 spawnPosition)
		{
			this.personId = personId;
			this.personType = personType;
			this.spawnPosition = spawnPosition;
		}
		/// <summary>
		/// Stores the given ProtoVector3 reference itself, so later mutation of that object shows
		/// up in this message.
		/// </summary>
		public OutProtoPersonCreatedOnMap(int personId, int personType, ProtoVector3 spawnPosition)
		{
			this.personId = personId;
			this.personType = personType;
			this.spawnPosition = spawnPosition;
		}
	}

	[ProtoContract]public class OutProtoPersonDestroyedOnMap
	{
		[ProtoMember(1)]public int personId;

		public OutProtoPersonDestroyedOnMap(int personId)
		{
			this.personId = personId;
		}
	}

	[ProtoContract]public class OutProtoPositionsChanged
	{
		[ProtoMember(1)]public ProtoPersonPosition[] personPositionList;

		/// <summary>
		/// The array is stored by reference; an empty array writes no elements on the wire.
		/// </summary>
		public OutProtoPositionsChanged(ProtoPersonPosition[] personPositionList)
		{
			this.personPositionList = personPositionList;
		}
	}

	[ProtoContract]public class OutProtoHealthValueChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int currentValue;
		[ProtoMember(3)]public int maxValue;

		public OutProtoHealthValueChanged(int personId, int currentValue, int maxValue)
		{
			this.personId = personId;
			this.currentValue = currentValue;
			this.maxValue = maxValue;
		}
	}

	[ProtoContract]public class OutProtoManaValueChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int currentValue;
		[ProtoMember(3)]public int maxValue;

		public OutProtoManaValueChanged(int personId, int currentValue, int maxValue)
		{
			this.personId = personId;
			this.currentValue = currentValue;
			this.maxValue = maxValue;
		}
	}

	[ProtoContract]public class OutProtoExperienceValueChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int currentValue;
		[ProtoMember(3)]public int needValue;

		public OutProtoExperienceValueChanged(int personId, int currentValue, int needValue)
		{
			this.personId = personId;
			this.currentValue = currentValue;
			this.needValue = needValue;
		}
	}

	[ProtoContract]public class OutProtoLevelValueChanged
	{
		[ProtoMember(1)]public int personId;
		[ProtoMember(2)]public int currentValue;

		public OutProtoLevelValueChanged(int personId, int currentValue)
		{
			this.personId = personId;
			this.currentValue = currentValue;
		}
	}

	[ProtoContract]public class OutProtoBaseHasBeenDestroyed
	{
		[ProtoMember(1)]public float timeMarker;
		[ProtoMember(2)]public ProtoLogInfo[] logDump;

		/// <summary>
		/// Both the time marker and the log array are stored as passed, with the array kept by
		/// reference.
		/// </summary>
		public OutProtoBaseHasBeenDestroyed(float timeMarker, ProtoLogInfo[] logDump)
		{
			this.timeMarker = timeMarker;
			this.logDump = logDump;
		}
	}

	[ProtoContract]public class OutProtoGameSessionLeave
	{
		[ProtoMember(1)]public float timeMarker;

		public OutProtoGameSessionLeave(float timeMarker)
		{
			this.timeMarker = timeMarker;
		}
	}

	[ProtoContract]public class OutProtoGameSessionComplete
	{
		[ProtoMember(1)]public float timeMarker;
		[ProtoMember(2)]public ProtoLogInfo[] logDump;

		/// <summary>
		/// Same shape as the base-destroyed message: a time marker and a log array kept by
		/// reference.
		/// </summary>
		public OutProtoGameSessionComplete(float timeMarker, ProtoLogInfo[] logDump)
		{
			this.timeMarker = timeMarker;
			this.logDump = logDump;
		}
	}

	[ProtoContract]public class OutProtoActivateTrouble
	{
		[ProtoMember(1)]public float timeMarker;
		[ProtoMember(2)]public string troubleId;

		public OutProtoActivateTrouble(float timeMarker, string troubleId)
		{
			this.timeMarker = timeMarker;
			this.troubleId = troubleId;
		}
	}

	[ProtoContract]public class OutProtoLogStartGameSession
	{
		[ProtoMember(1)]public float timeMarker;

		public OutProtoLogStartGameSession(float timeMarker)
		{
			this.timeMarker = timeMarker;
		}
	}

	[ProtoContract]public class OutProtoLogStartEnemyWave
	{
		[ProtoMember(1)]public float timeMarker;
		[ProtoMember(2)]public int waveId;
		[ProtoMember(3)]public int enemyCount;

		/// <summary>
		/// Stores the time marker with the wave id and enemy count exactly as passed, with no range
		/// checks.
		/// </summary>
		public OutProtoLogStartEnemyWave(float timeMarker, int waveId, int enemyCount)
		{
			this.timeMarker = timeMarker;
			this.waveId = waveId;
			this.enemyCount = enemyCount;
		}
	}
}

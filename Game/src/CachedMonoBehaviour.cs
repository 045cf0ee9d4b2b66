using UnityEngine;

/// <summary>
/// MonoBehaviour with its Transform, Collider and Rigidbody looked up once and kept, plus
/// shortcuts to the cached transform's position, rotation, scale and parent.
/// </summary>
public class CachedMonoBehaviour : MonoBehaviour
{
	private Transform cachedTransform;
	private Collider cachedCollider;
	private Rigidbody cachedRigidbody;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}

			return cachedTransform;
		}
	}

	/// <summary>
	/// The Collider on this object; null when it has none (looked up again on the next read).
	/// </summary>
	public Collider CachedCollider
	{
		get
		{
			if (cachedCollider == null)
			{
				cachedCollider = GetComponent<Collider>();
			}

			return cachedCollider;
		}
	}

	/// <summary>
	/// The Rigidbody on this object; null when it has none (looked up again on the next read).
	/// </summary>
	public Rigidbody CachedRigidbody
	{
		get
		{
			if (cachedRigidbody == null)
			{
				cachedRigidbody = GetComponent<Rigidbody>();
			}

			return cachedRigidbody;
		}
	}

	/// <summary>
	/// World position.
	/// </summary>
	public Vector3 Position
	{
		get { return CachedTransform.position; }
		set { CachedTransform.position = value; }
	}

	public Vector3 LocalPosition
	{
		get { return CachedTransform.localPosition; }
		set { CachedTransform.localPosition = value; }
	}

	/// <summary>
	/// World rotation.
	/// </summary>
	public Quaternion Rotation
	{
		get { return CachedTransform.rotation; }
		set { CachedTransform.rotation = value; }
	}

	public Quaternion LocalRotation
	{
		get { return CachedTransform.localRotation; }
		set { CachedTransform.localRotation = value; }
	}

	public Vector3 LocalScale
	{
		get { return CachedTransform.localScale; }
		set { CachedTransform.localScale = value; }
	}

	/// <summary>
	/// Setting it works as Transform.parent does: the world position is kept.
	/// </summary>
	public Transform Parent
	{
		get { return CachedTransform.parent; }
		set { CachedTransform.parent = value; }
	}
}

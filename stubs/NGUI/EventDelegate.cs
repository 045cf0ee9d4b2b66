// Stand-in for NGUI (EventDelegate): a callback (or a target's method by name) kept in lists such as onClick and onFinished.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public bool oneShot = false;

	private Callback mCallback;
	private MonoBehaviour mTarget;
	private string mMethodName;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return mCallback != null ? mCallback.Target as MonoBehaviour : mTarget; }
	}

	public string methodName
	{
		get { return mCallback != null ? mCallback.Method.Name : mMethodName; }
	}

	public bool isValid
	{
		get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	/// <summary>
	/// Runs the callback; returns false when there was nothing to run.
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return false;
		}
		MethodInfo method = null;
		for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
		{
			method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		}
		if (method == null)
		{
			return false;
		}
		method.Invoke(mTarget, null);
		return true;
	}

	/// <summary>
	/// Runs every delegate of the list in order; one-shot delegates are removed after they run.
	/// Delegates added while the list runs wait for the next call.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			EventDelegate del = copy[i];
			if (del == null)
			{
				continue;
			}
			del.Execute();
			if (del.oneShot)
			{
				list.Remove(del);
			}
		}
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return !isValid;
		}
		EventDelegate other = obj as EventDelegate;
		if (other != null)
		{
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			if (mCallback != null || other.mCallback != null)
			{
				return mCallback != null && mCallback.Equals(other.mCallback);
			}
			return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
		}
		Callback call = obj as Callback;
		if (call != null)
		{
			return mCallback != null && mCallback.Equals(call);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return 0;
	}

	public override string ToString()
	{
		return (target != null ? target.GetType().Name : "null") + "/" + methodName;
	}
}

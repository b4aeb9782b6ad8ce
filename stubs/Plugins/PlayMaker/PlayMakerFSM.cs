// Stand-in for PlayMaker's FSM component (HutongGames): the scene gives each event a list of actions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker
{
	public enum FsmActionKind { SendMessage, Destroy, BoolTest }

	// One action of an event: scene data, copied with the GameObject on Instantiate.
	[Serializable]
	public class FsmAction
	{
		public string eventName;
		public FsmActionKind kind;
		public GameObject target;
		public string message;		// method (SendMessage) or bool member (BoolTest)
		public string trueEvent;	// BoolTest: event sent on this FSM when the member is true
		public string falseEvent;	// ... and when it is false
		public float delay;			// seconds of scaled time
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public List<FsmAction> actions = new List<FsmAction>();

	// Event -> send message by name to target after delay (scaled time).
	public void On(string eventName, GameObject target, string message, float delay = 0f)
	{
		actions.Add(new FsmAction { eventName = eventName, kind = FsmActionKind.SendMessage, target = target, message = message, delay = delay });
	}

	// Event -> destroy target after delay.
	public void OnDestroyObject(string eventName, GameObject target, float delay = 0f)
	{
		actions.Add(new FsmAction { eventName = eventName, kind = FsmActionKind.Destroy, target = target, delay = delay });
	}

	// Event -> read bool property/field boolMember of a component on target, then send trueEvent or falseEvent
	// (null: nothing) to this FSM.
	public void OnBoolTest(string eventName, GameObject target, string boolMember, string trueEvent, string falseEvent, float delay = 0f)
	{
		actions.Add(new FsmAction { eventName = eventName, kind = FsmActionKind.BoolTest, target = target, message = boolMember, trueEvent = trueEvent, falseEvent = falseEvent, delay = delay });
	}

	public void SendEvent(string eventName)
	{
		if (string.IsNullOrEmpty(eventName))
		{
			return;
		}
		foreach (FsmAction a in actions.FindAll(x => x.eventName == eventName))
		{
			if (a.delay > 0f)
			{
				StartCoroutine(RunLater(a));
			}
			else
			{
				Run(a);
			}
		}
	}

	IEnumerator RunLater(FsmAction a)
	{
		yield return new WaitForSeconds(a.delay);
		Run(a);
	}

	void Run(FsmAction a)
	{
		if (a.target == null)
		{
			return;
		}
		switch (a.kind)
		{
			case FsmActionKind.SendMessage:
				a.target.SendMessage(a.message);
				break;
			case FsmActionKind.Destroy:
				Destroy(a.target);
				break;
			case FsmActionKind.BoolTest:
				SendEvent(ReadBool(a.target, a.message) ? a.trueEvent : a.falseEvent);
				break;
		}
	}

	static bool ReadBool(GameObject target, string member)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (Component c in target.GetComponents<Component>())
		{
			if (c == null)
			{
				continue;
			}
			PropertyInfo p = c.GetType().GetProperty(member, flags);
			if (p != null && p.PropertyType == typeof(bool))
			{
				return (bool)p.GetValue(c);
			}
			FieldInfo f = c.GetType().GetField(member, flags);
			if (f != null && f.FieldType == typeof(bool))
			{
				return (bool)f.GetValue(c);
			}
		}
		Debug.LogError("PlayMakerFSM: no bool '" + member + "' on " + target.name);
		return false;
	}
}

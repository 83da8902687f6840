/*
 * Routes named events to listeners, with one dictionary from event name to an IEventInfo holder
 * for each UnityAction arity and for each of the two coroutine delegate forms, so the same name
 * lives separately in each. Adding a listener creates the holder on first use and combines later
 * delegates into it. Triggering casts the holder back to the type implied by the call's type
 * arguments and invokes it. Coroutine listeners are kept in a list and run one after another while
 * the enumerator from EventTriggerCo is driven, typically by a Unity coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public interface IEventInfo
{
}

public class EventInfo<T>:IEventInfo
{
    public UnityAction<T> actions;
    public EventInfo(UnityAction<T> action)
    {
        // The field starts null, so adding to it just yields the given delegate.
        actions += action;
    }
}

/// <summary>
/// Same holder pattern as EventInfo&lt;T&gt;, here and below for two, three, four and zero
/// arguments.
/// </summary>
public class EventInfo<T0, T1> : IEventInfo
{
    public UnityAction<T0, T1> actions;
    public EventInfo(UnityAction<T0, T1> action)
    {
        actions += action;
    }
}
public class EventInfo<T0, T1, T2> : IEventInfo
{
    public UnityAction<T0, T1, T2> actions;
    public EventInfo(UnityAction<T0, T1, T2> action)
    {
        actions += action;
    }
}
public class EventInfo<T0, T1, T2, T3> : IEventInfo
{
    public UnityAction<T0, T1, T2, T3> actions;
    public EventInfo(UnityAction<T0, T1, T2, T3> action)
    {
        actions += action;
    }
}
public class EventInfo : IEventInfo
{
    public UnityAction actions;
    public EventInfo(UnityAction action)
    {
        actions += action;
    }
}
//协程
public class EventIEnumeratorInfo : IEventInfo
{
    /// <summary>
    /// Kept in insertion order, which is the order StartCoroutineDelegateCo runs them in.
    /// </summary>
    List<CoroutineDelegate> coroutineDelegates;

    public EventIEnumeratorInfo(CoroutineDelegate coroutineDelegate)
    {
        coroutineDelegates = new List<CoroutineDelegate>();
        coroutineDelegates.Add(coroutineDelegate);
    }
    public void AddCoroutineDelegate(CoroutineDelegate coroutineDelegate)
    {
        if (coroutineDelegate != null)
        {
            coroutineDelegates.Add(coroutineDelegate);
        }
    }
    public void RemoveCoroutineDelegate(CoroutineDelegate coroutineDelegate)
    {
        // List.Remove drops only the first match, so a delegate added twice must be removed twice.
        if (coroutineDelegates.Contains(coroutineDelegate))
        {
            coroutineDelegates.Remove(coroutineDelegate);
        }
    }
    public IEnumerator StartCoroutineDelegateCo(int index =0)
    {
        // Runs the delegate at index, then yields a fresh enumerator for the next index; in a
        // Unity coroutine each nested enumerator finishes before the next starts. With three
        // delegates, indices 0, 1 and 2 run, and index 3 fails this bound check and yields a
        // single null.
        if (coroutineDelegates != null && coroutineDelegates.Count > 0 && coroutineDelegates.Count - 1 >= index)
        {
            yield return coroutineDelegates[index]();
            // The pre-increment passes index + 1 to the next level.
            yield return StartCoroutineDelegateCo(++index);
        }
        else
        {
            yield return null;
        }
    }    
}
//协程
public class EventIEnumeratorInfo<T> : IEventInfo
{
    List<CoroutineDelegate<T>> coroutineDelegates;
    public EventIEnumeratorInfo(CoroutineDelegate<T> coroutineDelegate)
    {
        coroutineDelegates = new List<CoroutineDelegate<T>>();
        coroutineDelegates.Add(coroutineDelegate);
    }
    public void AddCoroutineDelegate(CoroutineDelegate<T> coroutineDelegate)
    {
        if(coroutineDelegate != null)
        {
            coroutineDelegates.Add(coroutineDelegate);
        }
    }

    public void RemoveCoroutineDelegate(CoroutineDelegate<T> coroutineDelegate)
    {
        if (coroutineDelegates.Contains(coroutineDelegate))
        {
            coroutineDelegates.Remove(coroutineDelegate);
        }
    }

    public IEnumerator StartCoroutineDelegateCo(T info, int index = 0)
    {
        if (coroutineDelegates != null && coroutineDelegates.Count > 0 && coroutineDelegates.Count - 1 >= index)
        {
            // Same chain as the untyped version, handing the same info to every delegate.
            yield return coroutineDelegates[index](info);
            yield return StartCoroutineDelegateCo(info,++index);
        }
        else
        {
            yield return null;
        }
    }
}

public class EventCenter : Singleton<EventCenter>
{
    /// <summary>
    /// Separate per listener shape: a name added with UnityAction&lt;int&gt; is only in this
    /// dictionary and is unseen by the two-, three- or four-argument overloads.
    /// </summary>
    Dictionary<string, IEventInfo> eventArgDic = new Dictionary<string, IEventInfo>();
    Dictionary<string, IEventInfo> eventArgsDic = new Dictionary<string, IEventInfo>();
    Dictionary<string, IEventInfo> eventArgsTriDic = new Dictionary<string, IEventInfo>();
    Dictionary<string, IEventInfo> eventArgsFourDic = new Dictionary<string, IEventInfo>();

    Dictionary<string, IEventInfo> eventDic = new Dictionary<string, IEventInfo>();
    
    //协程
    Dictionary<string, IEventInfo> eventCoArgDic = new Dictionary<string, IEventInfo>();
    Dictionary<string, IEventInfo> eventCoDic = new Dictionary<string, IEventInfo>();
    
    public void AddEventListener<T>(string eventName,UnityAction<T> action)
    {
        // A name must use the same type arguments in every add, remove and trigger call on this
        // dictionary, since the as cast gives null for any other T.
        if (eventArgDic.ContainsKey(eventName))
        {
            (eventArgDic[eventName] as EventInfo<T>).actions += action;
        }
        else
        {
            // The first listener for a name creates its holder; later ones are combined into it
            // above.
            eventArgDic.Add(eventName, new EventInfo<T>(action));
        }
    }

    public void AddEventListener<T0,T1>(string eventName, UnityAction<T0,T1> action)
    {
        if (eventArgsDic.ContainsKey(eventName))
        {
            (eventArgsDic[eventName] as EventInfo<T0,T1>).actions += action;
        }
        else
        {
            eventArgsDic.Add(eventName, new EventInfo<T0,T1>(action));
        }
    }
    public void AddEventListener<T0, T1, T2>(string eventName, UnityAction<T0, T1, T2> action)
    {
        if (eventArgsTriDic.ContainsKey(eventName))
        {
            (eventArgsTriDic[eventName] as EventInfo<T0,T1,T2>).actions += action;
        }
        else
        {
            eventArgsTriDic.Add(eventName, new EventInfo<T0, T1, T2>(action));
        }
    }
    
    public void AddEventListener<T0, T1, T2, T3>(string eventName, UnityAction<T0, T1, T2, T3> action)
    {
        if (eventArgsFourDic.ContainsKey(eventName))
        {
            (eventArgsFourDic[eventName] as EventInfo<T0,T1,T2,T3>).actions += action;
        }
        else
        {
            eventArgsFourDic.Add(eventName, new EventInfo<T0, T1, T2, T3>(action));
        }
    }
    public void AddEventListener(string eventName, UnityAction action)
    {
        if (eventDic.ContainsKey(eventName))
        {
            (eventDic[eventName] as EventInfo).actions += action;
        }
        else
        {
            // Plain actions use eventDic, kept apart from eventCoDic, so a name can have both
            // plain and coroutine listeners.
            eventDic.Add(eventName, new EventInfo(action));
        }
    }
    
    
    public void AddEventListener<T>(string eventName, CoroutineDelegate<T> action)
    {
        if (eventCoArgDic.ContainsKey(eventName))
        {
            (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).AddCoroutineDelegate(action);
        }
        else
        {
            // Coroutine holders keep a list rather than a multicast delegate so their coroutines
            // can run one after another instead of at once.
            eventCoArgDic.Add(eventName, new EventIEnumeratorInfo<T>(action));
        }
    }

    public void AddEventListener(string eventName, CoroutineDelegate action)
    {
        if (eventCoDic.ContainsKey(eventName))
        {
            (eventCoDic[eventName] as EventIEnumeratorInfo).AddCoroutineDelegate(action);
        }
        else
        {
            eventCoDic.Add(eventName, new EventIEnumeratorInfo(action));
        }
    }

    public void RemoveEventListener<T>(string eventName, UnityAction<T> action)
    {
        // An unknown name is ignored; removing the last delegate leaves the holder in place with
        // null actions, which the trigger check handles.
        if (eventArgDic.ContainsKey(eventName))
        {
            (eventArgDic[eventName] as EventInfo<T>).actions -= action;
        }
    }

    public void RemoveEventListener<T0, T1>(string eventName, UnityAction<T0, T1> action)
    {
        if (eventArgsDic.ContainsKey(eventName))
        {
            (eventArgsDic[eventName] as EventInfo<T0, T1>).actions -= action;
        }
    }
    public void RemoveEventListener<T0, T1, T2>(string eventName, UnityAction<T0, T1, T2> action)
    {
        if (eventArgsTriDic.ContainsKey(eventName))
        {
            (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions -= action;
        }
    }
    public void RemoveEventListener<T0, T1, T2, T3>(string eventName, UnityAction<T0, T1, T2, T3> action)
    {
        if (eventArgsFourDic.ContainsKey(eventName))
        {
            (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions -= action;
        }
    }
    public void RemoveEventListener(string eventName, UnityAction action)
    {
        if (eventDic.ContainsKey(eventName))
        {
            (eventDic[eventName] as EventInfo).actions -= action;
        }
    }
    
    //协程
    public void RemoveEventListener<T>(string eventName, CoroutineDelegate<T> action)
    {
        if (eventCoArgDic.ContainsKey(eventName))
        {
            (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).RemoveCoroutineDelegate(action);
        }
    }
    public void RemoveEventListener(string eventName, CoroutineDelegate action)
    {
        if (eventCoDic.ContainsKey(eventName))
        {
            (eventCoDic[eventName] as EventIEnumeratorInfo).RemoveCoroutineDelegate(action);
        }
    }

    public void EventTrigger<T>(string eventName,T info)
    {
        // The null check skips names whose listeners were all removed; the rest run synchronously
        // in the order they were added.
        if (eventArgDic.ContainsKey(eventName)&&(eventArgDic[eventName] as EventInfo<T>).actions!=null)
        {
            (eventArgDic[eventName] as EventInfo<T>).actions(info);
        }
    }
    public void EventTrigger<T0,T1>(string eventName,T0 info_1,T1 info_2)
    {
        if (eventArgsDic.ContainsKey(eventName) && (eventArgsDic[eventName] as EventInfo<T0,T1>).actions!=null)
        {
            (eventArgsDic[eventName] as EventInfo<T0,T1>).actions(info_1,info_2);
        }
    }
    public void EventTrigger<T0, T1, T2>(string eventName, T0 info_1, T1 info_2,T2 inff_3)
    {
        if (eventArgsTriDic.ContainsKey(eventName) && (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions != null)
        {
            (eventArgsTriDic[eventName] as EventInfo<T0, T1, T2>).actions(info_1, info_2, inff_3);
        }
    }
    public void EventTrigger<T0, T1, T2, T3>(string eventName, T0 info_1, T1 info_2, T2 inff_3, T3 inff_4)
    {
        if (eventArgsFourDic.ContainsKey(eventName) && (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions != null)
        {
            (eventArgsFourDic[eventName] as EventInfo<T0, T1, T2, T3>).actions(info_1, info_2, inff_3, inff_4);
        }
    }
    public void EventTrigger(string eventName)
    {
        if (eventDic.ContainsKey(eventName) && (eventDic[eventName] as EventInfo).actions != null)
        {
            (eventDic[eventName] as EventInfo).actions();
        }
    }
    
    //协程
    public IEnumerator EventTriggerCo<T>(string eventName, T info)
    {
        // A missing name yields one null, so a caller waits one frame.
        if (eventCoArgDic.ContainsKey(eventName))
        {
            // A holder registered with another T fails this check, and the enumerator ends without
            // yielding anything.
            if (eventCoArgDic[eventName] is EventIEnumeratorInfo<T>)
            {
                // Yielding the nested enumerator makes the caller wait until every listener's
                // coroutine has finished.
                yield return (eventCoArgDic[eventName] as EventIEnumeratorInfo<T>).StartCoroutineDelegateCo(info);
            }
        }
        else
        {
            yield return null;
        }
    }

    public IEnumerator EventTriggerCo(string eventName)
    {
        if (eventCoDic.ContainsKey(eventName))
        {
            // Same type check as the generic form; a mismatch ends the enumerator at once.
            if (eventCoDic[eventName] is EventIEnumeratorInfo)
            {
                yield return (eventCoDic[eventName] as EventIEnumeratorInfo).StartCoroutineDelegateCo();
            }
        }
        else
        {
            yield return null;
        }
    }

    public void Clear()
    {
        // Drops every listener of every shape, coroutine ones included, so later triggers find no
        // names and do nothing.
        eventArgDic.Clear();
        eventArgsDic.Clear();
        eventArgsTriDic.Clear();
        eventArgsFourDic.Clear();
        eventDic.Clear();
        eventCoArgDic.Clear();
        eventCoDic.Clear();
    }
}

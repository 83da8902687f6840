/*
 * Holds a value of type T behind the untyped IDynamicValue interface, where an optional getter
 * replaces reads, an optional limiter rewrites writes, and a change callback runs after each write
 * through Value.
 */
using System;
using LitJson.Extensions;
using System.Collections.Generic;

[Serializable]
public class DynamicValue<T> : IDynamicValue, ICloneable
{
    [JsonIgnore]
    public Func<T> getCallback;
    [JsonIgnore]
    public Func<T, T> setLimitCallback;
    [JsonIgnore]
    public Action callback;
    private object val;
    public T Value
    {
        get
        {
            if (getCallback != null)
            {
                return getCallback();
            }
            // Stored as object so SetValueNoCallBack can put in anything; an empty slot reads as
            // default(T), e.g. 0 for int.
            return val == null ? default(T) : (T)val;
        }
        set
        {
            // Reference comparison: only the same instance skips the update, and boxed value types
            // never match.
            if (val == (object)value)
            {
                return;
            }
            if (setLimitCallback == null)
            {
                val = value;
            }
            else
            {
                // The limiter's result is stored, not the input, e.g. a clamp returning 100 for
                // 150 stores 100.
                val = setLimitCallback(value);
            }

            if (callback != null)
            {
                callback();
            }
        }
    }
    public DynamicValue() { }
    public DynamicValue(T value)
    {
        val = value;
    }

    public object GetPrivateValue() {
        return val;
    }
    public object GetValue()
    {
        return Value;
    }
    public void SetValue(object val)
    {
        Value = (T)val;
    }
    public void SetValueNoCallBack(object value)
    {
        // Skips the comparison, limiter, callback and cast; the cast to T happens on the next
        // Value read.
        val = value;
    }
    public static object[] GetArray(List<IDynamicValue> dynamicValues)
    {
        List<object> objs = new List<object>();
        foreach (var item in dynamicValues)
        {
            objs.Add(item.GetValue());
        }
        return objs.ToArray();
    }
    public static object[] GetArray(List<DynamicValue<T>> dynamicValues)
    {
        List<object> objs = new List<object>();
        foreach (var item in dynamicValues)
        {
            objs.Add(item.Value);
        }
        return objs.ToArray();
    }
    
    
    public object Clone()
    {
        // Shallow copy: the clone shares the callbacks and any referenced stored object.
        return MemberwiseClone();
    }
}

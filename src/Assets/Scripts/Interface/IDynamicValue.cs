/*
 * Untyped value holder: callers get and set object, so implementations must cast.
 */
using UnityEngine;

public interface IDynamicValue
{
    object GetValue();
    void SetValue(object val);
    /// <summary>
    /// 有时候不需要遍历所有监听器，用这个设置
    /// </summary>
    void SetValueNoCallBack(object val);

}

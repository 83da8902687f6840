/*
 * Delegate types for coroutine bodies, with either no argument or one typed argument.
 */
using System.Collections;

public delegate IEnumerator CoroutineDelegate();
public delegate IEnumerator CoroutineDelegate<T>(T arg);

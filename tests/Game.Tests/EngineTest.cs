using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a new engine (no objects, time 0, no input, empty PlayerPrefs) and the
// game's static fields as they were when the program started. A test fails if the game logged an
// error (an exception in a script included) while it ran.
public abstract class EngineTest : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> initialStatics;

    protected EngineTest()
    {
        Engine.Reset();
        Engine.Echo = false;
        RestoreStatics();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    static void RestoreStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(GameObjectUtils).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters)
                    continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral)
                        initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, Snapshot(f.GetValue(null))));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> s in initialStatics)
        {
            object current = s.Key.GetValue(null);
            if (current is IDictionary && s.Value is IDictionary)
            {
                IDictionary d = (IDictionary)current;
                d.Clear();
                foreach (DictionaryEntry e in (IDictionary)s.Value)
                    d[e.Key] = e.Value;
            }
            else if (current is IList && !(current is Array) && s.Value is IList)
            {
                IList l = (IList)current;
                l.Clear();
                foreach (object o in (IList)s.Value)
                    l.Add(o);
            }
            else if (!s.Key.IsInitOnly)
                s.Key.SetValue(null, s.Value is Array ? ((Array)s.Value).Clone() : s.Value);
        }
    }

    // A copy of a collection's contents (the field keeps its own collection object).
    static object Snapshot(object value)
    {
        if (value is IDictionary)
        {
            var copy = new Hashtable();
            foreach (DictionaryEntry e in (IDictionary)value)
                copy[e.Key] = e.Value;
            return copy;
        }
        if (value is IList && !(value is Array))
            return new ArrayList((IList)value);
        if (value is Array)
            return ((Array)value).Clone();
        return value;
    }
}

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
    static List<Saved> initialStatics;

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

    // A field's value as the program started; the fields of an object of the game's own classes
    // held in a static field are saved too.
    class Saved
    {
        public FieldInfo field;
        public object target;
        public object value;
    }

    static void RestoreStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new List<Saved>();
            Assembly game = typeof(GameObjectUtils).Assembly;
            foreach (Type t in game.GetTypes())
            {
                if (t.ContainsGenericParameters)
                    continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral)
                        continue;
                    object value = f.GetValue(null);
                    initialStatics.Add(new Saved { field = f, value = Snapshot(value) });
                    if (value == null || value.GetType().Assembly != game || value is UnityEngine.Object || value is Delegate)
                        continue;
                    for (Type vt = value.GetType(); vt != null && vt != typeof(object); vt = vt.BaseType)
                    {
                        foreach (FieldInfo vf in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            initialStatics.Add(new Saved { field = vf, target = value, value = Snapshot(vf.GetValue(value)) });
                    }
                }
            }
        }
        foreach (Saved s in initialStatics)
        {
            object current = s.field.GetValue(s.target);
            if (current is IDictionary && s.value is IDictionary)
            {
                IDictionary d = (IDictionary)current;
                d.Clear();
                foreach (DictionaryEntry e in (IDictionary)s.value)
                    d[e.Key] = e.Value;
            }
            else if (current is IList && !(current is Array) && s.value is IList)
            {
                IList l = (IList)current;
                l.Clear();
                foreach (object o in (IList)s.value)
                    l.Add(o);
            }
            else if (!s.field.IsInitOnly)
                s.field.SetValue(s.target, s.value is Array ? ((Array)s.value).Clone() : s.value);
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

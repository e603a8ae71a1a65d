// Stand-in for UnityEngine's Coroutine and yield instructions (plain engine stand-in): run by the engine loop.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        enum Wait { Frame, Seconds, EndOfFrame, Routine, Async }
        Wait wait;
        int frame;
        double until;
        Coroutine other;
        AsyncOperation op;

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.go == null || !mb.go.Effective)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Stop() { if (done) return; done = true; Engine.coroutines.Remove(this); }

        internal bool Ready(Engine.Phase phase) => wait switch
        {
            Wait.Frame => phase == Engine.Phase.Update && Time.frameCount >= frame,
            Wait.Seconds => phase == Engine.Phase.Update && Time.frameCount >= frame && Time.Due(until),
            Wait.EndOfFrame => phase == Engine.Phase.EndOfFrame && Time.frameCount >= frame,
            Wait.Routine => phase == Engine.Phase.Update && other.done,
            Wait.Async => phase == Engine.Phase.Update && op.isDone,
            _ => false
        };

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case Coroutine co: if (co.done) continue; wait = Wait.Routine; other = co; return;
                    case WaitForSeconds w: wait = Wait.Seconds; until = Time.timeD + w.seconds; frame = Time.frameCount + 1; return;
                    case WaitForEndOfFrame _: wait = Wait.EndOfFrame; frame = Engine.phase == Engine.Phase.EndOfFrame || !Engine.inFrame ? Time.frameCount + 1 : Time.frameCount; return;
                    case AsyncOperation a: if (a.isDone) continue; wait = Wait.Async; op = a; return;
                    default: wait = Wait.Frame; frame = Time.frameCount + 1; return;
                }
            }
        }
    }
}

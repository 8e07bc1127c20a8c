/*
 * Runs shooter tasks one at a time from a stack. IEProcessTask pushes a task and keeps popping
 * while any remain. DoTask runs only when mbTaskEnd shows the previous task is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace halloween
{
    public class Shooter : MonoBehaviour
    {
        bool mbTaskEnd = true;
        Stack<enumShooterTask> taskStack;

        void Awake()
        {
            // The stack is created here, so IEProcessTask must not start before Awake.
            if (taskStack == null)
            {
                taskStack = new Stack<enumShooterTask>();
            }
        }

        IEnumerator IEProcessTask(enumShooterTask _task)
        {
            taskStack.Push(_task);
            while (taskStack.Count > 0)
            {
                // While a task is still running, the loop checks again every 0.2 s.
                if (!mbTaskEnd)
                {
                    yield return new WaitForSeconds(0.2f);
                    continue;
                }
                mbTaskEnd = false;
                // A stack is last-in-first-out, so the most recently pushed task runs first.
                DoTask(taskStack.Pop());
            }
        }

        void DoTask(enumShooterTask _task)
        {
            switch (_task)
            {
                case enumShooterTask.Init:
                    break;
                case enumShooterTask.EquipNormal:
                    break;
                case enumShooterTask.EquipItem:
                    break;
                case enumShooterTask.Shoot:
                    break;
                case enumShooterTask.Swap:
                    break;
            }
            // Every task ends within DoTask, so the next queued one may run.
            mbTaskEnd = true;
        }
    }
}

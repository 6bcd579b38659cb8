/*
 * Keeps an ordered task list that the caller owns and binds to, and applies adds, deletes, counts
 * and reorders to that same list. Adding gives a task the next ordinal above the current maximum.
 * Reordering moves tasks by list position and then renumbers every task 1..n from its position, so
 * ordinal and index agree after any move. The single-task move suspends list change events around
 * its remove and insert and then resets bindings, while the multi-task move and InsertTasks raise
 * events for each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ObroVik.AddIns.ofSimpleNotes.Domain
{
    public sealed class TaskCollectionPresenter
    {
        /// <summary>
        /// The constructor keeps the reference it is given, so every change made here shows up in
        /// the caller's list and in anything bound to it, and changes made elsewhere are seen here.
        /// </summary>
        public BindingList<Task> _hostReferencedTasks;

        public TaskCollectionPresenter(BindingList<Task> hostReferencedTasks)
        {
            _hostReferencedTasks = hostReferencedTasks;
        }

        #region Getters

        public int Count
        {
            get
            {
                return _hostReferencedTasks.Count;
            }
        }

        /// <summary>
        /// Returns the live list itself, not a copy, so callers see every later change.
        /// </summary>
        public IEnumerable<Task> Tasks
        {
            get
            {
                return _hostReferencedTasks;
            }
        }

        #endregion

        #region Actions

        public Task AddNewHostReferencedTask()
        {
            Task newTask = new Task();
            AddHostReferencedTask(newTask);
            return newTask;
        }

        /// <summary>
        /// Null and already-present tasks are ignored, so a task is never in the list twice. The
        /// ordinal is the maximum plus one: with ordinals 1, 2 and 5 present the task gets 6, and
        /// no renumbering happens here, so gaps stay until a move normalizes.
        /// </summary>
        public void AddHostReferencedTask(Task task)
        {
            if (task == null)
                return;

            if (_hostReferencedTasks.Contains(task))
                return;

            task.OrdinalNumber = this.ComputeHostTaskMaxOrdinalNumber() + 1;
            _hostReferencedTasks.Add(task);
        }

        /// <summary>
        /// Moves task to just before insertBefore. Does nothing if either task is null or absent
        /// from the list, or if both are the same task.
        /// </summary>
        public void ChangeOrder(Task task, Task insertBefore)
        {
            if (task == null)
                return;

            if (!_hostReferencedTasks.Contains(task))
                return;

            if (insertBefore == null || insertBefore == task)
                return;

            if (!_hostReferencedTasks.Contains(insertBefore))
                return;


            // List change events are held off while the task is out of the list, so bound views
            // never see the partial state; one reset event on resume shows them the new order.
            this.SuspendRaiseTaskListChanged();
            try
            {
                _hostReferencedTasks.Remove(task);
                // The index is read after the removal because removing shifts later items down: in
                // [A, B, C, D], moving A before C removes A, finds C at index 1 and inserts there,
                // giving [B, A, C, D].
                int insertBeforeIndex = _hostReferencedTasks.IndexOf(insertBefore);
                _hostReferencedTasks.Insert(insertBeforeIndex, task);
                NormalizeTasksOrdinalNumber();
            }
            finally
            {
                this.ResumeRaiseTaskListChanged();
            }
            _hostReferencedTasks.ResetBindings();

        }

        /// <summary>
        /// Tasks must be removed before the destination index is looked up. If destinationTask is
        /// among them, nothing moves.
        /// </summary>
        public void ChangeOrder(IEnumerable<Task> tasks, Task destinationTask, bool insertBefore)
        {
            if (tasks == null)
                return;

            if (destinationTask == null || tasks.Contains(destinationTask))
                return;

            // BindingList.Remove does nothing for a task not in the list, so tasks from outside
            // the list are simply inserted at the destination.
            foreach (var task in tasks)
            {
                _hostReferencedTasks.Remove(task);
            }
            // The last argument is passed as isNewTasks; InsertTasks does the placement at the
            // destination and the renumbering.
            this.InsertTasks(tasks, destinationTask, insertBefore,false);
        }

        /// <summary>
        /// Counts tasks whose Complete flag is set; an empty list gives 0.
        /// </summary>
        public int ComputeCurrentCompletedTaskCount()
        {
            int result = 0;
            foreach (Task t in _hostReferencedTasks)
            {
                if (t.Complete)
                    result++;
            }
            return result;
        }

        /// <summary>
        /// An empty list, or one whose ordinals are all below 0, gives -1. The first task added to
        /// an empty list therefore gets ordinal 0, while NormalizeTasksOrdinalNumber numbers from
        /// 1.
        /// </summary>
        public int ComputeHostTaskMaxOrdinalNumber()
        {
            if (_hostReferencedTasks.Count == 0)
                return -1;

            int maxOrdinalNumber = -1;
            foreach (Task task in this.Tasks)
            {
                if (task.OrdinalNumber > maxOrdinalNumber)
                {
                    maxOrdinalNumber = task.OrdinalNumber;
                }
            }
            return maxOrdinalNumber;
        }

        /// <summary>
        /// The task is only removed and the remaining ordinals are left as they are, so deleting
        /// the task numbered 2 from 1, 2, 3 leaves 1 and 3.
        /// </summary>
        public void DeleteTask(Task task)
        {
            if (task == null)
                return;

            if (_hostReferencedTasks.Contains(task))
            {
                _hostReferencedTasks.Remove(task);
            }
        }

        /// <summary>
        /// A destination that is not in the list gives index -1, and the method returns without
        /// inserting. With insertBefore false the block starts one past the destination. Each task
        /// goes in right after the previous one, so the given order is kept: with the destination
        /// at index 2, two tasks land at 3 and 4.
        /// </summary>
        public void InsertTasks(IEnumerable<Task> tasks, Task destinationTask, bool insertBefore, bool isNewTasks)
        {
            int indx = _hostReferencedTasks.IndexOf(destinationTask);
            if (indx < 0 || indx >= this.Count)
                return;

            if (!insertBefore)
                indx++;

            foreach (Task t in tasks)
            {
                _hostReferencedTasks.Insert(indx, t);
                indx++;
            }

            NormalizeTasksOrdinalNumber();
        }

        /// <summary>
        /// Sets each task's ordinal to its index plus one, so the first task is 1 and the last is
        /// Count; it runs after each insert so ordinals follow the visible order.
        /// </summary>
        private void NormalizeTasksOrdinalNumber()
        {
            for (int i = 0; i < _hostReferencedTasks.Count; i++)
            {
                _hostReferencedTasks[i].OrdinalNumber = i + 1;
            }
        }

        /// <summary>
        /// Only turns events back on; nothing is raised for changes made while they were off, so
        /// callers follow it with ResetBindings as ChangeOrder does.
        /// </summary>
        public void ResumeRaiseTaskListChanged()
        {
            _hostReferencedTasks.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// While events are off, adds, removes and inserts on the list notify no bound views.
        /// </summary>
        public void SuspendRaiseTaskListChanged()
        {
            _hostReferencedTasks.RaiseListChangedEvents = false;
        }

        #endregion
    }
}

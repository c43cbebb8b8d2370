using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using Telbezo.Palplus.Base.Exceptions;

namespace Telbezo.Palplus.PalPlusApi.Task
{
	/// <summary>
	/// Scheduler de tâches s'exécutant dans un contexte de synchronisation.
	/// </summary>
	public class TaskScheduler : BackgroundWorker
	{
		#region Constructor

		/// <summary>
        /// Construit un scheduler de travail en utilisant le contexte donné.
		/// </summary>
		/// <param name="synchronizationContext"></param>
        protected TaskScheduler(SynchronizationContext synchronizationContext)
            : base(synchronizationContext)
		{
            // Le scheduler est forcement toujours actif
            this.Enabled = true;
		}

		#endregion

		#region Properties

		#region static

		/// <summary>
		/// Fabriquer un nouveau scheduler de travail dont le contexte est celui du thread courant.
		/// </summary>
		/// <returns>Un nouveau scheduler de travail dont le contexte est celui du thread courant</returns>
        public static TaskScheduler FromCurrentSynchronizationContext()
        {
			// Throws when called from a thread that has no synchronization context, such as a
			// plain thread-pool thread.
			SynchronizationContext synchronizationContext = SynchronizationContext.Current;

			if (synchronizationContext == null)
			{
				throw new InvalidOperationException("There is no synchronization context associated with this thread.");
			}

			return new TaskScheduler(synchronizationContext);
		}

        private static readonly TaskScheduler defaultScheduler = new TaskScheduler(new ThreadPoolSynchronizationContext());

        private static readonly object syncObject = new object();

        /// <summary>
        /// Permet d'obtenir le scheduler par défaut
        /// </summary>
        public static TaskScheduler Default
        {
            get { return defaultScheduler; }
        }
        /// <summary>
        /// Permet d'obtenir le scheduler de la tâche courante, ou le scheduler par défaut
        /// </summary>
        public static TaskScheduler Current
        {
            get
            {
                lock(syncObject)
                {
                    Task task = Task.InternalCurrent;

                    if (task != null)
                    {
                        return task.TaskScheduler;
                    }

                    return Default;
                }
            }
        }
        #endregion
        #endregion

        #region public methods


        /// <summary>
        /// Refus de l'excution d'un tâche 
        /// </summary>
        /// <param name="task"></param>
        /// <param name="refusedReason"></param>
        public void Refuse(Task task,string refusedReason)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }
            // A null reason becomes an empty string, so a refusal is always recorded with a
            // non-null reason.
            CompleteWithRefuse(task,null,refusedReason ?? string.Empty);
        }
        #region overloaded methods
        #region overriden methods

        /// <summary>
        /// Ajoute une tâche à traiter
        /// </summary>
        /// <param name="task"></param>
        /// <param name="start"></param>
        protected internal virtual void QueueTask(Task task, bool start)
        {
            task.Status = TaskStatus.WaitingToRun;
            Start(task);
        }

        /// <summary>
        /// Termine une tâche et complète ses ancêtres
        /// </summary>
        /// <param name="task"></param>
        /// <param name="result"></param>
        /// <param name="exception"></param>
        /// <param name="refuseReason"></param>
        protected virtual void OnCompleteTask(Task task, object result, Exception exception, string refuseReason)
        {
            // The static lock is shared by every scheduler instance, so completions on different
            // schedulers are serialized, as are reads of Current.
            lock (syncObject)
            {
                // A task already terminated keeps its first outcome; later calls only drive the
                // closing of ancestors.
                if (!task.Terminated)
                {
                    task.SetResult(result, exception, refuseReason);
                }

                List<Task> list = new List<Task>();

                if (task.Ancestor != null)
                {
                    task.Ancestor.TerminateContinuation(task);
                }

                // The walk starts at the task itself; for a continuation, it then runs again from
                // the task it continues from, so that task can close once its last continuation
                // ends.
                Task[] starts = task.Ancestor != null ? new[] { task, task.Ancestor } : new[] { task };

                // A task that finished its own body but still has active children cannot close
                // yet; the loop below closes it once its child count reaches zero.
                if (task.ProcessingState == Task.TaskProcessingState.Queued)
                {
                    task.Status = TaskStatus.WaitingForChildrenToComplete;
                    task.ProcessingState = Task.TaskProcessingState.WaitingForChildren;
                }

                foreach (Task start in starts)
                {
                list.Clear();
                Task ancestor = start;
                // On en profite pour compléter l'ancètre....
                while (ancestor != null)
                {
                    // Closed ancestors are skipped but the walk still goes on to their parents.
                    if (ancestor.ProcessingState == Task.TaskProcessingState.Closed)
                    {
                        ancestor = ancestor.Parent;
                        continue;
                    }
                    // These two checks are deliberately not exclusive: an ancestor that just
                    // reached WaitingForContinuations with no continuations closes in the same
                    // pass.
                    if (ancestor.ProcessingState == Task.TaskProcessingState.WaitingForChildren && ancestor.ActiveChildrenCount == 0)
                    {
                        ancestor.ProcessingState = Task.TaskProcessingState.WaitingForContinuations;
                        ancestor.Status = TaskStatus.Terminated;
                        GetScheduledContinuations(list, ancestor);
                        // The list is never cleared between iterations, so tasks collected at a
                        // lower level are passed to QueueTasks again at each higher ancestor that
                        // reaches this state.
                        QueueTasks(list);
                    }
                    if (ancestor.ProcessingState == Task.TaskProcessingState.WaitingForContinuations && ancestor.ActiveContinuationsCount == 0)
                    {
                        if (ancestor.Parent != null)
                        {
                            // The parent is told before this ancestor is marked Closed, so the
                            // parent's active child count has already dropped when the walk
                            // reaches it.
                            ancestor.Parent.TerminateChild(ancestor);
                        }
                        ancestor.ProcessingState = Task.TaskProcessingState.Closed;
                    }

                    ancestor = ancestor.Parent;
                }
                }
            }
		}
        /// <summary>
        /// Met en queue la liste des tâches à takter
        /// </summary>
        /// <param name="tasks"></param>
        [System.Security.SecuritySafeCritical]
        private void QueueTasks(IEnumerable<Task> tasks)
        {
            foreach (Task task in tasks)
            {
                // Note : la mise de la tâche dans la queue se fera dans le bon scheduler
                task.TaskScheduler.QueueTask(task, true);
            }
        }

        /// <summary>
        /// Permet d'obtenir la liste des tâches qui sont planifiées
        /// </summary>
        /// <param name="newWork"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        [System.Security.SecuritySafeCritical]
        private int GetScheduledContinuations(ICollection<Task> newWork, Task task)
        {
            int scheduledCount = 0;
            // Works on a copy of the continuation list, so the collection can change while it is
            // scanned.
            foreach (Task childTask in task.ContinuationTasks.ToArray())
            {
                var status = childTask.Status;
                // Only continuations still WaitingForActivation are taken, so a continuation
                // already queued is not counted twice here.
                if (status == TaskStatus.WaitingForActivation)
                {
                    scheduledCount++;
                    newWork.Add(childTask);
                }
            }

            return scheduledCount;
        }


        /// <summary>
        /// Définit si le scheduler de travail est actif ou non.
        /// </summary>
        /// <param name="enabled"> </param>
        protected override void SetState(bool enabled)
        {

        }

        /// <summary>
        /// Execution asynchrone de la tâche
        /// </summary>
        /// <param name="argument">The task to run on this task scheduler. If no task is specified, throw an InvalidOperationException.</param>
        /// <exception cref="InvalidOperationException">
        /// Throw an InvalidOperationException under the following conditions:
        /// - The specified task has been already started.
        /// </exception>
        protected sealed override void RunAsync(object argument)
        {
            Task task = (Task)argument;

            if (task == null)
            {
                throw new InvalidOperationException("No task specified to run.");
            }
            // This relies on the TaskStatus ordering: any status at or beyond Running counts as
            // already started.
            if (task.Status >= TaskStatus.Running)
            {
                throw new InvalidOperationException("Cannot start a task that has already been started.");
            }
            try
            {
                // Makes Current return this task's scheduler while the task runs; the finally
                // block always resets it.
                Task.InternalCurrent = task;

                // Note : On passe la Task dans l'état "En cours d'exécution"
                task.Status = TaskStatus.Running;

                // Si l'annulation est en attente de traitement
                if (IsAbortPending)
                {
                    // On ne peux plus commencer
                    return;
                }

                OnProcessTask(task);
            }
            catch (PalException e)
            {
                // Si l'annulation est en attente de traitement
                if (IsAbortPending)
                {
                    // On ne peux plus commencer
                    return;
                }

                CompleteWithFailure(task, e);
            }
            finally
            {
                Task.InternalCurrent = null;
            }
        }

        /// <summary>
        /// Permet au processus de travail de faire exécuter des callback
        /// </summary>
        /// <param name="action"></param>
        /// <param name="task"></param>
        protected internal void DispatchCallback(Action<Task> action, Task task)
        {
            // A null action, a disabled scheduler or a pending abort silently skips the callback.
            if ((action == null) || !Enabled)
            {
                return;
            }
            if (IsAbortPending)
            {
                // Ne peux plus commencer
                return;
            }
            // Send runs the callback synchronously on the context; with the thread-pool context it
            // runs on the calling thread.
            SynchronizationContext.Send(delegate(object obj) { action((Task)obj); }, task);
        }

        /// <summary>
        /// Permet de notifier de la fin d'une tâche
        /// </summary>
        /// <param name="task"></param>
        /// <param name="result"></param>
        protected void CompleteWithSucceed(Task task, object result)
        {
            OnCompleteTask(task, result, null, null);
        }
        /// <summary>
        /// Permet de notifier de la fin d'une tâche
        /// </summary>
        /// <param name="task"></param>
        /// <param name="exception"></param>
        protected void CompleteWithFailure(Task task, Exception exception)
        {
            OnCompleteTask(task, null, exception, null);
        }
        /// <summary>
        ///  Permet de notifier de la fin d'une tâche
        /// </summary>
        /// <param name="task"></param>
        /// <param name="exception"></param>
        /// <param name="refusedReason"></param>
        protected void CompleteWithRefuse(Task task, Exception exception, string refusedReason)
        {
            OnCompleteTask(task, null, exception,refusedReason);
        }

        /// <summary>
        /// Processs
        /// </summary>
        /// <param name="task"></param>
        protected virtual void OnProcessTask(Task task)
        {
            try
            {
                task.Execute();
                CompleteWithSucceed(task, task.Result);
            }
            catch (Exception exception)
            {
                CompleteWithFailure(task, exception);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}

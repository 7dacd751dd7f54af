using System;
using System.Collections;
using System.Reflection;
using System.Security.Principal;
using System.Threading;

namespace Norvatro.Threading
{
	/// <summary>
	/// Summary description for ThreadLoader.
	/// </summary>
	public class ThreadLoader : IDisposable
	{
		IPrincipal principal;
		private Hashtable htDelegates = null;
		
		public ThreadLoader(params ThreadStart[] delegates)
		{
			this.principal = Thread.CurrentPrincipal;
			this.htDelegates = new Hashtable(delegates.Length);
		
			for ( int i = 0 ; i < delegates.Length ; ++i)
			{
				Thread thread = new Thread(new ThreadStart(this.launchThread));
				thread.IsBackground = true;
				thread.Name = "thread" + i;
				
				this.htDelegates[thread] = delegates[i];
			}
		}
		
		//methode de demarrage des threads. elle appel la methode passe dans le constructeur.
		//on catch et relance l'exception qui est eventuellement leve par la methode.
		private void launchThread()
		{
			ThreadStart ts = null;
			
			try
			{
				Thread.CurrentPrincipal = principal;
				ts = (ThreadStart)this.htDelegates[Thread.CurrentThread];
				ts.DynamicInvoke(null);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
			catch(ThreadAbortException)
			{
				//suppression de l'exception signalant l'execution d'un abort, l'abort est souhait.
				if(Thread.CurrentThread.ThreadState == ThreadState.AbortRequested)
					Thread.ResetAbort();
			}
		}
		
		/// <summary>
		/// see <see cref="Start(bool asynchronous, bool waitForAllThread)"/>.
		/// start all threads and don't wait for the end of execution.
		/// </summary>
		public void Start()
		{
			this.Start(true, false);
		}
		
		/// <param name="asynchronous">true to start all thread and return, otherwise false to start thread one by one. (several modes) mode1: </param>
		/// <param name="waitForAllThread">when asynchronous is true, permit to wait the end of execution of all thread otherwise not wait.</param>
		public void Start(bool asynchronous, bool waitForAllThread)
		{
			this.Abort();
			
			if(asynchronous)
			{
				if(waitForAllThread)
				{
					foreach(Thread thread in htDelegates.Keys)
					{
						thread.Start();
					}
					foreach(Thread thread in htDelegates.Keys)
					{
						thread.Join();
					}
				}
				else
				{
					foreach(Thread thread in htDelegates.Keys)
					{
						thread.Start();
					}
				}
			}
			else // sync (attends le demarrage de chaque thread)
			{
				foreach(Thread thread in htDelegates.Keys)
				{
					thread.Start();
					thread.Join();
				}
			}
			
			
		}

		public void Abort()
		{
			Hashtable newDelegates = new Hashtable(htDelegates.Count);
			foreach(Thread thread in htDelegates.Keys)
			{
				if(thread.IsAlive)
				{
					try
					{
						thread.Abort();
					}
					catch(ThreadStateException)
					{
					}
				}
				
				Thread  newThread = new Thread(new ThreadStart(this.launchThread));
				newThread.IsBackground = true;
				newThread.Name = thread.Name;
				newDelegates[newThread] = htDelegates[thread];
			}
			this.htDelegates = newDelegates;
		}
		#region IDisposable Membres
		public void Dispose()
		{
			this.Abort();           
		}
		#endregion
	}
}

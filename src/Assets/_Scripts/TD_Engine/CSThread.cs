/*
 * Runs queued callbacks one after another on a background thread. RequestWork appends a CSJob
 * under mSyncObj and starts a new worker thread whenever the queue goes from empty to one job.
 * threadWork takes jobs from the front, runs each callback on that worker thread rather than
 * Unity's main thread, removes the job and exits once the queue is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;

public class CSThread : MonoBehaviour
{
    // ワークスレッド
    Thread mThread = null;

    // ジョブ
    List<CSJob> mJobList = new List<CSJob>();

    public int mJobCount;
    //--ロック
    object mSyncObj = new object();

    void Start()
    {
    }

    /// <summary>
    /// mThread stays null until the first RequestWork, so this method and ThreadJoin need a prior
    /// request.
    /// </summary>
    public void ThreadAbort()
    {
        mThread.Abort();
    }

    public void ThreadJoin()
    {
        mThread.Join();
    }

    void threadWork()
    {
        while (true)
        {
            if (mJobList.Count > 0)
            {
                CSJob job;

                lock (mSyncObj)
                {
                    job = mJobList[0];
                }

                if (job.mIsEnd == false)
                {
                    Debug.Log("job start.");
                    // Marked before the callback runs, so the same job is not started twice.
                    job.mIsEnd = true;

                    if (job.mCallBack != null)
                    {
                        job.mCallBack(job);
                    }

                    Debug.Log("job end.");

                    // Removal and the empty check share the lock with RequestWork, so a job added
                    // before the worker exits is picked up by it, while one added afterwards sees
                    // a count of 1 and starts a fresh thread.
                    lock (mSyncObj)
                    {
                        mJobList.Remove(job);
                        job = null;
                        if (mJobList.Count == 0)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                break;
            }
        }
    }

    public void RequestWork(System.Action<CSJob> callback)
    {
        lock (mSyncObj)
        {
            CSJob newJob = new CSJob(callback);

            mJobList.Add(newJob);

            // The first job in an empty queue is what starts a worker; later jobs join the queue
            // of the worker already running.
            if (mJobList.Count == 1)
            {
                mThread = new Thread(threadWork);
                mThread.Start();
            }
        }
    }

    public class CSJob
    {
        public CSJob(System.Action<CSJob> callback)
        {
            mIsEnd = false;
            mCount = 0;
            mCallBack = callback;
        }

        public bool mIsEnd { get; set; }
        public int mCount { get; set; }
        public System.Action<CSJob> mCallBack { get; set; }

        /// <summary>
        /// Spins on the calling thread, incrementing mCount until it reaches 100000000.
        /// </summary>
        public void LoopCount()
        {
            while (mCount < 100000000)
            {
                mCount++;
            }
        }
    }
}

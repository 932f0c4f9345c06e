/*
 * Runs one request/reply exchange on an LnNode. Start builds the transfer, calls start, arms a
 * timeout timer and only then sends the request. Incoming messages are matched by the caller's
 * predicate: the first match stores Reply and stops with Ok, while an elapsed timer whose id is
 * still current stops with Timeout. Either path raises Finished. timerId, guarded by lockObject,
 * is the state shared between the message path and the timer path.
 */
using Torvavel.LocalNetV3.Shared.Timers;
using System;

namespace Torvavel.LocalNetV3.Shared
{
   // a simple transfer class performs a single message transfer
   // it finishes when the reply arrives or when the timeout elapses

   public class SimpleTransferAsync : LnTransferAsync
   {
      #region private api

      /// <summary>
      /// Called through isMyMessage for each candidate message, so it alone decides which message
      /// counts as the reply.
      /// </summary>
      private readonly Predicate<LnMessage> isReply;

      private LnMessage reply;
      /// <summary>
      /// Zero means no live timer. ElapsedHandler acts only when the elapsed timer's id equals this
      /// value.
      /// </summary>
      private ulong timerId = 0;
      private readonly object lockObject = new object();

      private SimpleTransferAsync(LnNode node, string debugName, Predicate<LnMessage> isReply) : base(node, debugName)
      {
         this.isReply = isReply;
      }

      /// <summary>
      /// Start a async transfer, return a handle to this transfer
      /// </summary>
      /// <param name="node"></param>
      /// <param name="debugName"></param>
      /// <param name="request">a complete request LnMessage</param>
      /// <returns></returns>
      public static SimpleTransferAsync Start(LnNode node, string debugName, LnMessage request, Predicate<LnMessage> isReply, TimeSpan timeout)
      {
         var t = new SimpleTransferAsync(node, debugName, isReply);
         t.start();

         // ElapsedHandler takes the same lock, so even a very short timeout cannot compare against
         // timerId before Timer.Start's id is stored.
         lock (t.lockObject)
         {
            t.timerId = Timer.Start(timeout, t.ElapsedHandler);
         }
         t.send(request);

         return t;
      }
      #endregion

      #region public api

      public LnMessage Reply { get { return reply; } }
      #endregion

      #region finished event
      /// <summary>
      /// Finished's add and remove are Synchronized, which locks on this instance and not on
      /// lockObject.
      /// </summary>
      private SimpleDelegate fb;
      public event SimpleDelegate Finished
      {
         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         add
         {
            fb += value;
         }

         [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
         remove
         {
            fb -= value;
         }
      }

      private void ElapsedHandler(Timer.ElapsedEventArgs args)
      {
         bool processTimeout = false;
         lock (lockObject)
         {
            // Compare and clear happen in one locked step. A reply that already set timerId to 0,
            // or a stale timer id, turns the elapse into a no-op.
            processTimeout = timerId == args.TimerId;
            timerId = 0;
         }
         if (processTimeout)
         {
            timerId = 0;
            stop(ReturnCode.Timeout);
            RaiseFinished();
         }
      }
      #endregion

      #region LnTransferAsync implementation

      /// <summary>
      /// Node status is ignored, so the transfer ends only through a reply or the timeout.
      /// </summary>
      public override void NodeStatusChanged(bool active)
      {
      }

      protected override bool isMyMessage(LnMessage msg)
      {
         return isReply(msg);
      }

      protected override void processMessage(LnMessage msg)
      {
         lock (lockObject)
         {
            // Clearing timerId here makes a later elapse of the armed timer do nothing.
            timerId = 0;
         }
         // Reply is stored before stop and RaiseFinished, so Finished handlers can already read
         // it.
         reply = msg;
         stop(ReturnCode.Ok);
         RaiseFinished();
      }

      #endregion

      #region private methods

      /// <summary>
      /// Handlers run on whichever thread called processMessage or ElapsedHandler.
      /// </summary>
      private void RaiseFinished()
      {
         // raise finished
         if (fb != null)
         {
            fb();
         }
      }

      #endregion
   }
}

using System;
using System.Runtime.CompilerServices;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.ISConfig.Common.Utilities
{
  /// <summary>
  /// Class for sending events safely.
  /// </summary>
  public static class EventHelper
  {
    /// <summary>
    /// EventHandler that logs exceptions. The handlers for the event are called one at a time and in the order that they are added.
    /// </summary>
    /// <param name="del">The event delegate</param>
    /// <param name="sender">The sender</param>
    /// <param name="e">Event args</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Fire(Delegate del, object sender, EventArgs e)
    {
      if (del == null)
        return;

      var handlers = del.GetInvocationList();
      foreach(var handler in handlers)
      {
        try
        {
          handler.DynamicInvoke(sender, e);
        }
        catch (Exception ex)
        {
          Log.ErrorFormat(ex, "EventHelper subscriber throw, sender={0}, args={1}",sender, e);
        }
      }
    }

    private delegate void AsyncFireDelegate(Delegate del, object sender, EventArgs e);
    /// <summary>
    /// Fires events async, one asynchronous call per subscriber.
    /// </summary>
    /// <param name="del">The delegate to be invoked</param>
    /// <param name="sender">The object-argument for the delegate</param>
    /// <param name="e">The eventargs for the delegate</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void FireAsync(Delegate del, object sender, EventArgs e)
    {
      if (del == null)
        return;
      var subscribers = del.GetInvocationList();
      var asd = new AsyncFireDelegate(InvokeDelegate);
      AsyncCallback callbackWhenAllIsFinished = ar =>
      {
        try
        {
          asd.EndInvoke(ar);
        }
        catch (Exception ex)
        {
          Log.ErrorFormat(ex, "EventHelper subscriber throw, sender={0}, args={1}", sender, e);
        }
        ar.AsyncWaitHandle.Close();
      };
      foreach (var subscriber in subscribers)
      {
        asd.BeginInvoke(subscriber, sender, e, callbackWhenAllIsFinished, null);
      }
    }

    private static void InvokeDelegate(Delegate del, object sender, EventArgs e)
    {
      del.DynamicInvoke(sender, e);
    }
  }
}

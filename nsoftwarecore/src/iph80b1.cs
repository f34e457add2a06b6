/*
 * Runs a single command synchronously and passes its output and notifications to an optional
 * iph80b7 owner. ar connects when needed and sends an "exec" request. It streams standard input,
 * then spins b0 until the channel-closed callback sets i. The text callbacks and both data
 * callbacks forward to the owner only when one was supplied.
 */
using System;
using nsoftware.core.j2cs;

namespace nsoftware.core
{
  internal class iph80b1 : iph80ai
  {
    private iph80b7 owner = null;

    /// <summary>
    /// owner stays null unless the component is an iph80b7, and every forwarding callback then does
    /// nothing.
    /// </summary>
    public iph80b1(Object component, Object settings)
      : base(component, settings)
    {
      
      if (component is iph80b7)
      {
        owner = (iph80b7)component;
      }
      
      p(true);
      q(true);
    }

    /// <summary>
    /// The whole run holds the shared lock t, so runs on one instance do not interleave.
    /// </summary>
    public override void ar(String command)
    {
      lock (((iph80cp)this).t)
      {
        bool wasDisconnected = !bj();
        try
        {
          // A null or empty command sends nothing, but the finally block still runs.
          if (command != null && command.Length > 0)
          {
            // For example, with a line ending of "\r\n", the command "ls" becomes "ls\r\n", while
            // "ls\r\n" is left unchanged.
            if (!command.EndsWith(f()))
            {
              command += f();
            }
            
            vj = command;
            if (wasDisconnected)
            {
              d(true);
            }
            
            // ad clears i before the channel is opened; otherwise a stale true value would end the
            // wait loop at once.
            ad();
            e = s("session");
            a(e, "exec", command);
            b();
            e.k();
            // Each b0 call handles pending traffic; a dropped connection before the close callback
            // ends the wait with error 1001.
            while (!i)
            {
              b0();
              if (!bj())
              {
                String message = "Command execution failed: server disconnected before the process exited.";
                throw new iph80bq(1001, message);
              }
              
            }
          }
          
        }
        finally
        {
          // i is forced true so that state never looks like a run is still in progress, whether
          // the run succeeds or throws.
          i = true;
          ao();
        }
      }
    }

    public override void bc(int code, String text)
    {
      if (owner != null)
      {
        owner.d(code, text);
      }
      
    }

    public override void be(int code, String text)
    {
      if (owner != null)
      {
        owner.e(code, text);
      }
      
    }

    public override void bf(int code, String text)
    {
      if (owner != null)
      {
        owner.f(code, text);
      }
      
    }

    /// <summary>
    /// Receives the bytes from s, the callback that reads a type field first; at receives the bytes
    /// from a4.
    /// </summary>
    public override void @as(byte[] data)
    {
      if (owner != null)
      {
        owner.a(data);
      }
      
    }

    public override void at(byte[] data)
    {
      if (owner != null)
      {
        owner.b(data);
      }
      
    }
  }
}

/*
 * Runs one remote command over a channel stored in e, feeds it optional standard input from j, and
 * records what the server reports back. Subclasses implement ar to drive execution and @as/at to
 * receive the two kinds of channel data. The channel callbacks below act only on the channel in e
 * and ignore all others. The closing callback sets i, which is the flag a waiting ar loop polls.
 * The ci settings handler exposes the command line ending and the terminal mode bytes.
 */
using System;
using System.IO;
using nsoftware.core.j2cs;

namespace nsoftware.core
{
  internal abstract class iph80ai : iph80cb
  {
    /// <summary>
    /// Line ending that ar appends to a command when the command does not already end with it.
    /// </summary>
    protected internal String vi = iph80cp.jw;
    protected internal String vj = iph80cp.d;
    protected internal iph80ax e = null;
    /// <summary>
    /// Terminal mode bytes, read and written as text through the "TerminalModes" setting in ci.
    /// </summary>
    protected internal byte[] vk = new byte[] {0};
    /// <summary>
    /// Exit status taken from an "exit-status" channel request.
    /// </summary>
    protected internal int g = 0;
    /// <summary>
    /// Exit signal text from an "exit-signal" request; it holds the third field read from that
    /// request.
    /// </summary>
    protected internal String h = iph80cp.d;
    /// <summary>
    /// Set when channel e closes; ar polls it and ad clears it.
    /// </summary>
    protected internal bool i = false;
    protected internal nsoftware.core.j2cs.iph80d j = null;
    protected internal static String vg = "\0";
    protected internal static byte[] vh = iph80aw.e(vg);

    public iph80ai(Object owner, Object settings)
      : base(owner, settings)
    {
    }

    public String d()
    {
      return vj;
    }

    public void a(String command)
    {
      ar(command);
    }

    public String f()
    {
      return vi;
    }

    /// <summary>
    /// A null line ending falls back to iph80cp.d, so vi is never null.
    /// </summary>
    public void b(String eol)
    {
      vi = eol != null ? eol : iph80cp.d;
    }

    public int c()
    {
      return g;
    }

    public String a()
    {
      return h;
    }

    public void a(byte[] data)
    {
      e.a(data, 0, data.Length);
    }

    /// <summary>
    /// Copies everything readable from j onto channel e in chunks of up to 16384 bytes, until j.v
    /// returns zero or less. An IOException becomes an iph80bq with code 305 carrying the original
    /// message.
    /// </summary>
    protected internal void b()
    {
      if (j != null)
      {
        try
        {
          int count;
          byte[] buffer = new byte[16384];
          while ((count = j.v(buffer, 0, buffer.Length)) > 0)
          {
            e.a(buffer, 0, count);
          }
        }
        catch (System.IO.IOException ex)
        {
          String message = "Could not send std in to executing command: " + iph80bq.c(ex);
          throw new iph80bq((System.Exception)ex, 305, message);
        }
      }
    }

    public void b(byte[] data)
    {
      a(data, 0, data.Length);
    }

    public abstract void ar(String command);

    public abstract void @as(byte[] data);

    public abstract void at(byte[] data);

    public virtual void a(byte[] data, int offset, int length)
    {
      b(data, offset, length);
    }

    /// <summary>
    /// On a read request (setting.a() true), a matched setting returns its current value. On a
    /// write, it stores setting.c() and returns iph80cp.d. Unmatched names go to the base handler.
    /// </summary>
    protected internal override String ci(iph80d6 setting)
    {
      if (setting.a("CommandEOL"))
      {
        if (setting.a())
          return f();
        
        b(setting.c());
      }
      else
      {
        if (setting.a("TerminalModes"))
        {
          if (setting.a())
            return iph80aw.b(vk);
          
          vk = iph80aw.e(setting.c());
        }
        else
        {
          return base.ci(setting);
        }
      }

      return iph80cp.d;
    }

    /// <summary>
    /// Clears the command text and the completion flag before the base reset, so an earlier run's
    /// completion cannot end the next wait.
    /// </summary>
    public void ad()
    {
      vj = iph80cp.d;
      i = false;
      base.ad();
    }

    /// <summary>
    /// Setting i lets the polling loop in ar finish; iph80y.a is then called on the shared lock
    /// object t.
    /// </summary>
    protected internal override void a5(iph80ax channel)
    {
      if (channel == e)
      {
        i = true;
        iph80y.a(((iph80cp)this).t);
      }
      
    }

    protected internal override void a4(iph80ax channel, iph80f data)
    {
      if (channel == e)
      {
        at(data.i());
      }
      
    }

    /// <summary>
    /// dataType is read first so that data.i() takes the next field of the packet.
    /// </summary>
    protected internal override void s(iph80ax channel, iph80f data)
    {
      if (channel == e)
      {
        int dataType = data.h();
        @as(data.i());
      }
      
    }

    /// <summary>
    /// For "exit-signal", the fields are read in order and the ones not kept are discarded only to
    /// advance through the packet. The fields read are two strings, then e(), then the string kept
    /// in h, then one more string.
    /// </summary>
    protected internal override void ap(iph80ax channel, String requestType, bool wantReply, iph80f data)
    {
      if (channel == e)
      {
        if (requestType.Equals("exit-status"))
        {
          g = data.h();
        }
        else
        {
          if (requestType.Equals("exit-signal"))
          {
            data.c();
            data.e();
            h = data.c();
            data.c();
          }
        }
      }
      
    }
  }
}

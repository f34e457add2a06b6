using System;

namespace org.belraro.engine.ui.uicompat
{
    /// <summary>
    /// Called by Event.raise for each listener added to the event.
    /// </summary>
    public interface IEventListener
    {
        void eventRaised(Event ev, object sender, EventArgs args);
    }
}

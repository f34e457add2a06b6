/*
 * Notify has the EventHandler signature, so it can be subscribed to events.
 */
using System;

namespace UI.Common {
	public class Notifier {
		public Notifier()
		{ }

		public void Notify(Object sender, EventArgs e) {
		}

		public void Subscribe() {

		}
	}
}

/*
 * Three IDocumentBuilder implementations, each of which fills a FlowDocument with error text for a
 * message dialog. One writes a paragraph per message, one writes a titled bullet list per failed
 * action, and one writes a fixed connection-lost line plus a paragraph per message from the
 * exception's Flatten result. Each keeps its input from construction and appends blocks after
 * whatever the document already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using UI.Common;

namespace UI.WPFClient
{
	public sealed class GeneralFailureDocumentBuilder : IDocumentBuilder
	{
		private readonly IEnumerable<string> items;

		public GeneralFailureDocumentBuilder(IEnumerable<string> items)
		{
			this.items = items;
		}

		public void BuildDocument(FlowDocument document)
		{
			// Adds one paragraph per string in enumeration order; an empty sequence adds nothing.
			items.Select(a => new Paragraph(new Run(a))).ToList().ForEach(a => document.Blocks.Add(a));
		}
	}

	public sealed class CanDoActionDocumentBuilder : IDocumentBuilder
	{
		/// <summary>
		/// Each list holds a description at index 0, followed by that action's messages.
		/// </summary>
		private readonly IEnumerable<List<string>> _itemsWithDescription;

		public CanDoActionDocumentBuilder(IEnumerable<List<string>> itemsWithDescription)
		{
			_itemsWithDescription = itemsWithDescription;
		}

		public void BuildDocument(FlowDocument document)
		{
			foreach (var a in _itemsWithDescription)
			{
				if (a == null || a.Count <= 1)//in case an error occurred after several tasks. We should take only error with a description and list of tasks
					continue;
				// A colon is appended only when the trimmed title has text: "Cannot remove"
				// becomes "Cannot remove:", while an empty or whitespace-only title is left
				// without a colon.
				var titleParagraph = new Paragraph(new Run(string.Format("{0}{1}", a[0], string.IsNullOrEmpty(a[0].Trim())?string.Empty:":")));
				// FindResource throws if these style keys are not reachable from the document's
				// resources.
				titleParagraph.Style = (Style)document.FindResource("CanDoActionTitleParagraphStyle");
				document.Blocks.Add(titleParagraph);
				// Skip(1) drops the title, so only the messages become list items.
				var items = a.Skip(1);
				var itemsList = new List();
				foreach (var s in items)
				{
					var listItem = new ListItem(new Paragraph(new Run(s)));
					listItem.Style = (Style)document.FindResource("CanDoActionListItemStyle");
					itemsList.ListItems.Add(listItem);
				}
				itemsList.Style = (Style)document.FindResource("CanDoActionItemsListStyle");
				document.Blocks.Add(itemsList);
			}
		}
	}

	public sealed class ConnectionClosedDocumentBuilder : IDocumentBuilder
	{
		private readonly Exception exception;

		public ConnectionClosedDocumentBuilder(Exception exception)
		{
			this.exception = exception;
		}

		public void BuildDocument(FlowDocument document)
		{
			document.Blocks.Add(new Paragraph(new Run("Connection lost. You must login again.")));
			exception.Flatten().Select(a => new Paragraph(new Run(a.Message))).ToList().ForEach(a => document.Blocks.Add(a));
		}
	}
}

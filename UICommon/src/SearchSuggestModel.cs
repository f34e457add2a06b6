/*
 * Builds search-completion suggestions for the text typed so far. Every SearchString change runs
 * the search command. The asynchronous path aborts an earlier queued request that has not
 * completed and posts the completion work to the dispatcher captured at construction. Each
 * suggestion is a list of parts made of the already valid prefix plus a new or erroneous tail.
 * Selecting a suggestion joins its parts back into SearchString.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Linq;
using VdcBLL.SearchBackend;
using Unity;
using System;

namespace UI.Common {

	// UI model for search suggestions

	public class SearchSuggestModel : SearchableListModel {
		// window dispatcher - we need it to send requests to backend

		private DispatcherOperation oper;
	    /// <summary>
	    /// Captured from the constructing thread; completion work is posted to it.
	    /// </summary>
	    private readonly Dispatcher dispatcher;
        /// <summary>
        /// Chosen once from the license: a full syntax checker when the license has desktops,
        /// otherwise a servers-only one.
        /// </summary>
        private readonly ISyntaxChecker syntaxChecker;

		/// <summary>
		/// Re-exposes the base Items as IList so suggestions can be cleared and added; a value that
		/// is not an IList reads back as null.
		/// </summary>
		public IList Items {
			get {
				return base.Items as IList;
			}
			set {
				base.Items = value;
			}
		}

		public SearchSuggestModel(IUnityContainer container) : base(container) {
			this.Items = new System.Collections.ObjectModel.ObservableCollection<object>();
			this.dispatcher = Dispatcher.CurrentDispatcher;
            this.syntaxChecker = DataProvider.IsLicenseHasDesktops() ? SearchBackend.SyntaxCheckerFactory.CreateUISyntaxChecker() : SearchBackend.SyntaxCheckerFactory.CreateUISyntaxCheckerServersOnly();
		}

		protected override void SearchStringChanged() {
			base.SearchStringChanged();
			this.SearchCommand.Execute();
		}

		// we need to fetch results via async requests to backend
		protected override void AsyncSearch() {
			base.AsyncSearch();

			// Aborts an earlier request that is still pending, so mostly the latest text gets
			// processed.
			if (this.oper != null) if (this.oper.Status != DispatcherOperationStatus.Completed) this.oper.Abort();

			// ContextIdle lets higher-priority dispatcher work run first. The lambda reads
			// SearchString when it executes, not when it is queued.
			this.oper = this.dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => { this.UpdateOptionsAsync(this.SearchString); }));
		}

		// fetch result...
		private void UpdateOptionsAsync(string prefix) {
			this.Items.Clear();

			SyntaxContainer syntCont = this.syntaxChecker.getCompletion(prefix);

			// Splits the input at the handled index; with prefix "abcdef" and index 4,
			// WrittenString is "abcd" and currentCmd is "ef".
			int numToRemove = syntCont.getLastHandledIndex();

			string WrittenString = prefix.Substring(0, numToRemove);
			string currentCmd = prefix.Substring(numToRemove);

			if (syntCont.Error == SyntaxError.NO_ERROR) {
				string[] arr = syntCont.getCompletionArray();
				foreach (string item in arr) {
					string divider = "";
					// A space separates prefix and completion unless the prefix ends with a dot or
					// the completion is the dot itself; "Vms:" plus "name" gives "Vms: name",
					// while "Hosts." plus "name" stays joined.
					if (WrittenString.Length > 0) {
						if (WrittenString.Substring(WrittenString.Length - 1, 1) != "." && item != ".") {
							divider = " ";
						}
					}

                    // Completions starting with monitor-desktop, after trimming and lowercasing,
                    // are not offered.
                    if (!item.Trim().ToLower().StartsWith("monitor-desktop"))
                    {
                        var part = new List<SuggestItemPartModel> 
                        { 
                            new SuggestItemPartModel()
                            {
                                PartString = WrittenString.TrimEnd(),
                                PartType=SuggestItemPartType.Valid
                            },
                            new SuggestItemPartModel()
                            {
                                PartString = divider + item.Trim(),
                                PartType=SuggestItemPartType.New
                            }
                        };
                        this.Items.Add(part);
                    }
				}
			} else {
				// On a syntax error, one suggestion is shown: the valid prefix followed by the
				// unparsed remainder marked Erroneous.
				var part = new List<SuggestItemPartModel> { 
					new SuggestItemPartModel() {
						PartString = WrittenString,
						PartType = SuggestItemPartType.Valid
					},
					new SuggestItemPartModel() {
						PartString=currentCmd,
						PartType=SuggestItemPartType.Erroneous
					}
				};

				this.Items.Add(part);
			}
		}

		protected override void OnSelectedItemChanged() {
			base.OnSelectedItemChanged();

			IList part = this.SelectedItem as IList;

			if (part != null) {
				// Concatenates the part strings with no separator, since any space is already in
				// the second part; "Vms:" and " name" give "Vms: name".
				this.SearchString = String.Join(String.Empty, part.Cast<SuggestItemPartModel>().Select(a => a.PartString).ToArray());
			}
		}
	}
}

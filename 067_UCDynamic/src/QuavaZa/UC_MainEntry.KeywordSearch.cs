/*
 * Runs keyword searches over the tag strings of the items in DataBaseItemList for the main entry
 * control, started either by picking an entry in the suggestion list or by pressing Enter in the
 * search box. Both paths split the query on semicolons, commas and spaces. A suggestion pick keeps
 * items that match any keyword, while Enter keeps only items that match every keyword. Matches are
 * collected in the shared SearchresultList field and shown through UI_ReLoad_ResuleView, or a
 * no-result notice listing the keywords is shown instead. When the box is empty, the suggestion
 * list offers the three recent queries stored in the Search_1 to Search_3 settings, and most
 * completed searches are passed to PastSearchRecord and kept in lastSearch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuavaZa.Helper;

namespace QuavaZa
{
	public partial class UC_MainEntry : UserControl
	{
		/// <summary>
		/// Handles a pick in the suggestion list. With an empty search box, rows 0, 1 and 2 rerun
		/// the saved queries. Otherwise the picked item's text becomes the query. Both routes
		/// search with OR semantics: an item is kept if any of its tags contains any keyword.
		/// </summary>
		private void autoList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Each run hides the item panel and empties the previous results first, so no earlier
			// matches leak into the merged list built below.
			UI_SearchItemPanel.Visibility = Visibility.Collapsed;
			SearchresultList.Clear();
			UI_ResultView_ScrollviewHeightChange();
			// The variable numbering runs opposite to the settings: row 0 reads Search_1
			// (search_Record_History3), row 1 reads Search_2 and row 2 reads Search_3.
			string search_Record_History = Properties.Settings.Default.Search_3;
			string search_Record_History2 = Properties.Settings.Default.Search_2;
			string search_Record_History3 = Properties.Settings.Default.Search_1;
			try
			{
				// An empty box means the list is showing history rows rather than keyword
				// suggestions, so SelectedIndex is read as a history slot.
				if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
				{
					// A negative index means nothing is selected, which also happens when the list
					// is cleared, so the box just closes.
					if (UIautoList_New.SelectedIndex <= -1)
					{
						CloseAutoSuggestionBox();
						return;
					}
					// Row 0 reruns Search_1 only if it is not empty. An empty slot falls through
					// to the next checks and then to the outer CloseAutoSuggestionBox call.
					if (UIautoList_New.SelectedIndex == 0 && search_Record_History3 != "")
					{
						try
						{
							// Putting the saved query into the box makes the rest of this branch,
							// and the PastSearchRecord call at the end, work on it as if it had
							// been typed.
							UIautoTextBox.Text = search_Record_History3;
							string[] searchboxText = null;
							if (SearchresultList != null || SearchresultList.Count<ResultItemUserControl>() != 0)
							{
								SearchresultList.Clear();
							}
							if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
							{
								UIResultView.Visibility = Visibility.Visible;
								// On an empty query the view is reloaded with null and true. The
								// Enter handler passes false in the same case.
								UI_ReLoad_ResuleView(null, true);
							}
							else if (UIautoTextBox.Text != null)
							{
								// The query is split only if it contains a separator. Otherwise
								// searchboxText stays null and the whole text is matched as one
								// keyword in the else branch.
								if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
								{
									// Adjacent separators leave empty tokens: "red, car" splits
									// into "red", "" and "car". The empty token is skipped in the
									// loop below.
									searchboxText = UIautoTextBox.Text.Split(new char[]{ ';', ',', ' ' });
								}
								if (searchboxText != null)
								{
									int temp = 0;
									// Builds a union: for each keyword, every item with a tag
									// containing it is appended to SearchresultList unless it is
									// already there.
									while (temp < searchboxText.Count<string>())
									{
										if (searchboxText[temp] != "")
										{
											// ToList runs the query at once, while temp still
											// holds the current index. A deferred query would read
											// temp after it had been incremented.
											using (IEnumerator<ResultItemUserControl> enumerator = (from w in DataBaseItemList
											where w.TagData.Where((string s) => s.Contains(searchboxText[temp])).Any()
											select w).ToList<ResultItemUserControl>().GetEnumerator())
											{
												while (enumerator.MoveNext())
												{
													ResultItemUserControl tempitem = enumerator.Current;
													// The duplicate check uses ==, so an item that
													// matches two keywords ("red" and "car") is listed
													// only once.
													if (!SearchresultList.Exists((ResultItemUserControl t) => t == tempitem))
													{
														SearchresultList.Add(tempitem);
													}
												}
											}
										}
										temp++;
									}
								}
								else
								{
									// With no separators, the matches replace SearchresultList
									// with a new list rather than filling the existing one.
									SearchresultList = (from w in DataBaseItemList
									where w.TagData.Where((string t) => t.Contains(UIautoTextBox.Text)).Any()
									select w).ToList<ResultItemUserControl>();
								}
								// With no matches, the result view is emptied and hidden, and the
								// no-result icon and text take its place.
								if (SearchresultList.Count<ResultItemUserControl>() == 0 || SearchresultList == null)
								{
									if (searchboxText != null)
									{
										UI_NoSearchItemText.Text = "";
										// Rebuilds the notice token by token: "red, car" gives
										// 'red','car', with the empty token left out.
										foreach (string text in searchboxText)
										{
											if (text != "" && text != ";" && text != ",")
											{
												if (UI_NoSearchItemText.Text != "")
												{
													UI_NoSearchItemText.Text += ",";
												}
												TextBlock ui_NoSearchItemText = UI_NoSearchItemText;
												ui_NoSearchItemText.Text = ui_NoSearchItemText.Text + "'" + text + "'";
											}
										}
									}
									else
									{
										// A single-keyword query is simply quoted: "red" shows as
										// 'red'.
										UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
									}
									UINOSearchItemIcon.Visibility = Visibility.Visible;
									UIResultView.ItemsSource = null;
									UIResultView.Visibility = Visibility.Collapsed;
								}
								else
								{
									UINOSearchItemIcon.Visibility = Visibility.Collapsed;
									UIResultView.Visibility = Visibility.Visible;
									// False is passed here, as in every path that shows actual
									// matches.
									UI_ReLoad_ResuleView(SearchresultList, false);
								}
							}
						}
						catch (Exception ex)
						{
							// A failure is logged with only the message. The suggestion box still
							// closes and the handler returns.
							WriteLog(" | [ERROR] Auto List Selected History 1 Fail\n" + ex.Message);
						}
						// This return skips the PastSearchRecord and lastSearch updates at the end
						// of the method, so rerunning a history entry does not record it again.
						CloseAutoSuggestionBox();
						return;
					}
					// Same steps as row 0, using the Search_2 query and its own error label.
					if (UIautoList_New.SelectedIndex == 1 && search_Record_History2 != "")
					{
						try
						{
							// Sets the box text, which the search and the notice below both read.
							UIautoTextBox.Text = search_Record_History2;
							string[] searchboxText2 = null;
							if (SearchresultList != null || SearchresultList.Count<ResultItemUserControl>() != 0)
							{
								SearchresultList.Clear();
							}
							if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
							{
								UIResultView.Visibility = Visibility.Visible;
								UI_ReLoad_ResuleView(null, true);
							}
							else if (UIautoTextBox.Text != null)
							{
								if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
								{
									searchboxText2 = UIautoTextBox.Text.Split(new char[]{ ';', ',', ' ' });
								}
								if (searchboxText2 != null)
								{
									int temp = 0;
									while (temp < searchboxText2.Count<string>())
									{
										if (searchboxText2[temp] != "")
										{
											using (IEnumerator<ResultItemUserControl> enumerator = (from w in DataBaseItemList
											where w.TagData.Where((string s) => s.Contains(searchboxText2[temp])).Any()
											select w).ToList<ResultItemUserControl>().GetEnumerator())
											{
												while (enumerator.MoveNext())
												{
													ResultItemUserControl tempitem = enumerator.Current;
													if (!SearchresultList.Exists((ResultItemUserControl t) => t == tempitem))
													{
														SearchresultList.Add(tempitem);
													}
												}
											}
										}
										temp++;
									}
								}
								else
								{
									SearchresultList = (from w in DataBaseItemList
									where w.TagData.Where((string t) => t.Contains(UIautoTextBox.Text)).Any()
									select w).ToList<ResultItemUserControl>();
								}
								if (SearchresultList.Count<ResultItemUserControl>() == 0 || SearchresultList == null)
								{
									if (searchboxText2 != null)
									{
										UI_NoSearchItemText.Text = "";
										foreach (string text2 in searchboxText2)
										{
											if (text2 != "" && text2 != ";" && text2 != ",")
											{
												if (UI_NoSearchItemText.Text != "")
												{
													UI_NoSearchItemText.Text += ",";
												}
												TextBlock ui_NoSearchItemText = UI_NoSearchItemText;
												ui_NoSearchItemText.Text = ui_NoSearchItemText.Text + "'" + text2 + "'";
											}
										}
									}
									else
									{
										UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
									}
									UINOSearchItemIcon.Visibility = Visibility.Visible;
									UIResultView.ItemsSource = null;
									UIResultView.Visibility = Visibility.Collapsed;
								}
								else
								{
									UINOSearchItemIcon.Visibility = Visibility.Collapsed;
									UIResultView.Visibility = Visibility.Visible;
									UI_ReLoad_ResuleView(SearchresultList, false);
								}
							}
						}
						catch (Exception ex2)
						{
							WriteLog(" | [ERROR] Auto List Selected History 2 Fail\n" + ex2.Message);
						}
						CloseAutoSuggestionBox();
						return;
					}
					// Same steps again for row 2 with the Search_3 query. Rows beyond 2 match none
					// of these checks and only close the box.
					if (UIautoList_New.SelectedIndex == 2 && search_Record_History != "")
					{
						try
						{
							// Sets the box text, which the search and the notice below both read.
							UIautoTextBox.Text = search_Record_History;
							string[] searchboxText3 = null;
							if (SearchresultList != null || SearchresultList.Count<ResultItemUserControl>() != 0)
							{
								SearchresultList.Clear();
							}
							if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
							{
								UIResultView.Visibility = Visibility.Visible;
								UI_ReLoad_ResuleView(null, true);
							}
							else if (UIautoTextBox.Text != null)
							{
								if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
								{
									searchboxText3 = UIautoTextBox.Text.Split(new char[]{ ';', ',', ' ' });
								}
								if (searchboxText3 != null)
								{
									int temp = 0;
									while (temp < searchboxText3.Count<string>())
									{
										if (searchboxText3[temp] != "")
										{
											using (IEnumerator<ResultItemUserControl> enumerator = (from w in DataBaseItemList
											where w.TagData.Where((string s) => s.Contains(searchboxText3[temp])).Any()
											select w).ToList<ResultItemUserControl>().GetEnumerator())
											{
												while (enumerator.MoveNext())
												{
													ResultItemUserControl tempitem = enumerator.Current;
													if (!SearchresultList.Exists((ResultItemUserControl t) => t == tempitem))
													{
														SearchresultList.Add(tempitem);
													}
												}
											}
										}
										temp++;
									}
								}
								else
								{
									SearchresultList = (from w in DataBaseItemList
									where w.TagData.Where((string t) => t.Contains(UIautoTextBox.Text)).Any()
									select w).ToList<ResultItemUserControl>();
								}
								if (SearchresultList.Count<ResultItemUserControl>() == 0 || SearchresultList == null)
								{
									if (searchboxText3 != null)
									{
										UI_NoSearchItemText.Text = "";
										foreach (string text3 in searchboxText3)
										{
											if (text3 != "" && text3 != ";" && text3 != ",")
											{
												if (UI_NoSearchItemText.Text != "")
												{
													UI_NoSearchItemText.Text += ",";
												}
												TextBlock ui_NoSearchItemText = UI_NoSearchItemText;
												ui_NoSearchItemText.Text = ui_NoSearchItemText.Text + "'" + text3 + "'";
											}
										}
									}
									else
									{
										UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
									}
									UINOSearchItemIcon.Visibility = Visibility.Visible;
									UIResultView.ItemsSource = null;
									UIResultView.Visibility = Visibility.Collapsed;
								}
								else
								{
									UINOSearchItemIcon.Visibility = Visibility.Collapsed;
									UIResultView.Visibility = Visibility.Visible;
									UI_ReLoad_ResuleView(SearchresultList, false);
								}
							}
						}
						catch (Exception ex3)
						{
							WriteLog(" | [ERROR] Auto List Selected History 3 Fail\n" + ex3.Message);
						}
						CloseAutoSuggestionBox();
						return;
					}
				}
				else
				{
					// When text was typed, the list holds suggestions, and an empty selection only
					// closes the box.
					if (UIautoList_New.SelectedIndex <= -1)
					{
						CloseAutoSuggestionBox();
						return;
					}
					// The picked suggestion replaces the typed text, so the search, the notice and
					// the history record all use the suggestion's ToString value.
					UIautoTextBox.Text = UIautoList_New.SelectedItem.ToString();
					string[] searchText = null;
					if (SearchresultList != null || SearchresultList.Count<ResultItemUserControl>() != 0)
					{
						SearchresultList.Clear();
					}
					if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
					{
						searchText = UIautoTextBox.Text.Split(new char[]{ ';', ',', ' ' });
					}
					if (searchText != null)
					{
						int temp = 0;
						while (temp < searchText.Count<string>())
						{
							if (searchText[temp] != "")
							{
								using (IEnumerator<ResultItemUserControl> enumerator = (from w in DataBaseItemList
								where w.TagData.Where((string s) => s.Contains(searchText[temp])).Any()
								select w).ToList<ResultItemUserControl>().GetEnumerator())
								{
									while (enumerator.MoveNext())
									{
										ResultItemUserControl tempitem = enumerator.Current;
										// Same union rule as the history branches: each item is
										// added once, however many keywords it matches.
										if (!SearchresultList.Exists((ResultItemUserControl t) => t == tempitem))
										{
											SearchresultList.Add(tempitem);
										}
									}
								}
							}
							temp++;
						}
					}
					else
					{
						SearchresultList = (from w in DataBaseItemList
						where w.TagData.Where((string t) => t.Contains(UIautoTextBox.Text)).Any()
						select w).ToList<ResultItemUserControl>();
					}
					// The notice names each keyword of this search in quotes, joined by commas.
					if (SearchresultList.Count<ResultItemUserControl>() == 0 || SearchresultList == null)
					{
						// Example: for "red, car" the tokens are "red", "" and "car". The Where
						// drops the empty token, and Join gives 'red','car'.
						UI_NoSearchItemText.Text = searchText != null ? "'" + string.Join("','", searchText.Where((string s) => s != "")) + "'" : "'" + UIautoTextBox.Text + "'";
						UINOSearchItemIcon.Visibility = Visibility.Visible;
						UIResultView.ItemsSource = null;
						UIResultView.Visibility = Visibility.Collapsed;
					}
					else
					{
						UINOSearchItemIcon.Visibility = Visibility.Collapsed;
						UIResultView.Visibility = Visibility.Visible;
						UI_ReLoad_ResuleView(SearchresultList, false);
					}
				}
				// Reached after a typed-text search, or when an empty box has no usable history
				// row. Both paths then go on to record the query.
				CloseAutoSuggestionBox();
			}
			catch (Exception ex4)
			{
				// The outer catch records the inner exception, source and message. Execution then
				// continues to the recording lines below.
				WriteLog(string.Concat(new object[]
				{
					"\n\n\t[ ERROR ]\n\tFunction : autoList_SelectionChanged\n\tInnerException : ",
					ex4.InnerException,
					"\n\tSource : ",
					ex4.Source,
					"\n\tMessage : ",
					ex4.Message,
					"\n"
				}));
			}
			// Runs even after an error is logged in the outer catch, so whatever text is in the
			// box is recorded and remembered as lastSearch.
			PastSearchRecord(UIautoTextBox.Text);
			lastSearch = UIautoTextBox.Text;
		}

		/// <summary>
		/// Runs a search when Enter is pressed in the box. Unlike a suggestion pick, each extra
		/// keyword narrows the results, so an item must have a tag matching every keyword.
		/// </summary>
		private void UIautoTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try
			{
				// Other keys do nothing here, so the query is recorded only when Enter is pressed.
				if (e.Key == Key.Return)
				{
					UI_SearchItemPanel.Visibility = Visibility.Collapsed;
					SearchresultList.Clear();
					UI_ResultView_ScrollviewHeightChange();
					string[] searchText = null;
					if (SearchresultList != null || SearchresultList.Count<ResultItemUserControl>() != 0)
					{
						SearchresultList.Clear();
					}
					// An empty query hides the no-result icon and reloads the view with null,
					// which shows no filtered result list.
					if (UIautoTextBox.Text == "" || UIautoTextBox.Text == null)
					{
						UINOSearchItemIcon.Visibility = Visibility.Collapsed;
						UIResultView.Visibility = Visibility.Visible;
						SearchresultList.Clear();
						// Unlike the history path, false is passed for the empty query.
						UI_ReLoad_ResuleView(null, false);
					}
					else if (UIautoTextBox.Text != null)
					{
						// Uses the same separators as the suggestion path, so a query splits the
						// same way in both handlers.
						if (UIautoTextBox.Text.Contains(';') || UIautoTextBox.Text.Contains(',') || UIautoTextBox.Text.Contains(' '))
						{
							searchText = UIautoTextBox.Text.Split(new char[]{ ';', ',', ' ' });
						}
						if (searchText != null)
						{
							// Starts from the items matching the first token. If the text begins
							// with a separator, that token is "", and Contains("") is true for
							// every tag, so every item with at least one tag passes this step.
							SearchresultList = (from w in DataBaseItemList
							where w.TagData.Where((string t) => t.Contains(searchText[0])).Any()
							select w).ToList<ResultItemUserControl>();
							// Each later non-empty token filters the current list. For "red car",
							// items tagged "red" are kept only if some tag also contains "car".
							int temp = 1;
							while (temp < searchText.Count<string>())
							{
								if (searchText[temp] != "")
								{
									// ToList evaluates the filter at once, before temp++ changes
									// the index the lambda reads.
									SearchresultList = SearchresultList.Where((ResultItemUserControl w) => w.TagData.Where((string s) => s.Contains(searchText[temp])).Any()).ToList<ResultItemUserControl>().ToList<ResultItemUserControl>();
								}
								temp++;
							}
						}
						else
						{
							SearchresultList = (from w in DataBaseItemList
							where w.TagData.Where((string t) => t.Contains(UIautoTextBox.Text)).Any()
							select w).ToList<ResultItemUserControl>();
						}
						// The no-result notice is built the same way as in the suggestion handler.
						if (SearchresultList == null || SearchresultList.Count<ResultItemUserControl>() == 0)
						{
							if (searchText != null)
							{
								UI_NoSearchItemText.Text = "";
								foreach (string text in searchText)
								{
									if (text != "" && text != ";" && text != ",")
									{
										if (UI_NoSearchItemText.Text != "")
										{
											UI_NoSearchItemText.Text += ",";
										}
										TextBlock ui_NoSearchItemText = UI_NoSearchItemText;
										ui_NoSearchItemText.Text = ui_NoSearchItemText.Text + "'" + text + "'";
									}
								}
							}
							else
							{
								UI_NoSearchItemText.Text = "'" + UIautoTextBox.Text + "'";
							}
							UINOSearchItemIcon.Visibility = Visibility.Visible;
							UIResultView.ItemsSource = null;
							UIResultView.Visibility = Visibility.Collapsed;
						}
						else
						{
							UINOSearchItemIcon.Visibility = Visibility.Collapsed;
							UIResultView.Visibility = Visibility.Visible;
							UI_ReLoad_ResuleView(SearchresultList, false);
						}
					}
					// Only searches started with Enter reach this point, so the query is recorded
					// and remembered as lastSearch.
					PastSearchRecord(UIautoTextBox.Text);
					lastSearch = UIautoTextBox.Text;
				}
			}
			catch (Exception ex)
			{
				// Errors are logged with the handler name, inner exception, source and message.
				// Unlike the suggestion handler, the query is not recorded after a failure.
				WriteLog(string.Concat(new object[]
				{
					"\n\n\t[ ERROR ]\n\tFunction : UIautoTextBox_KeyDown\n\tInnerException : ",
					ex.InnerException,
					"\n\tSource : ",
					ex.Source,
					"\n\tMessage : ",
					ex.Message,
					"\n"
				}));
			}
		}
	}
}

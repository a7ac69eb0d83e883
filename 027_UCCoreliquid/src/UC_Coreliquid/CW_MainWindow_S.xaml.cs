/*
 * Shows and edits fan curves on three plots (the radiator, pump and CPU canvases) and mirrors live
 * fan readings onto them. The constructor picks one of two default tables by model series and
 * loads a copy into DataCenter. Every plot, hit test and drag then reads and writes that copy,
 * indexed as [mode, fan, point, temperature or duty]. SetMode and UI_Refresh choose which of three
 * stacked view kinds each canvas shows for the mode, and CalculBallPoint turns the mode's points
 * into pixel hit boxes. The mouse handlers use those boxes for tips and, on Customize views only,
 * drag points through MoveFanPoint. ThreadUpdateUI parses a semicolon-separated monitor reply into
 * speeds and duties, while FanApply, ApplyFanMode and the not-saved popup send mode commands and
 * coordinate saving with the host page.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CS_CommonAPI;

namespace UC_Coreliquid
{
	public partial class CW_MainWindow_S : UserControl
	{
		/// <summary>
		/// One fan's reading from the monitor reply: Speed comes from an even field and Duty from
		/// the odd field after it.
		/// </summary>
		public struct FanMonitor
		{
			public int Speed;

			public byte Duty;
		}

		/// <summary>
		/// Payload that ApplyFanMode appends after the first two bytes of
		/// MainData.CMD_SetCustomize.
		/// </summary>
		private byte[] JSON_Bytes;

		/// <summary>
		/// Last raw reply from C_Client.SendData; ThreadUpdateUI ignores replies of 10 bytes or
		/// fewer.
		/// </summary>
		private byte[] ByteBuffer;

		/// <summary>
		/// Pointer position relative to the view under the mouse, in the same pixel space as
		/// CurBorderPoint.
		/// </summary>
		private Point CurPoint;

		/// <summary>
		/// Temperature and duty last produced by MoveFanPoint during a drag, passed straight to
		/// SetSmartBall.
		/// </summary>
		private byte MoveT;

		private byte MoveD;

		/// <summary>
		/// Curve point being dragged, or -1 when no drag is active; set on press, cleared on
		/// release or mouse leave.
		/// </summary>
		private int FocusIndex = -1;

		/// <summary>
		/// Fan row of the curve table for the view being handled: view 0 maps to row 0, view 1 to
		/// row 3, view 2 to row 4. Show_FAN_Tip and the press handler read whatever value the last
		/// mouse move left here.
		/// </summary>
		private int CurFanIndex;

		/// <summary>
		/// Mode row of the curve table as SetMode assigns it: 0 Balance, 1 Silent, 2 GameMode, 4
		/// Customize.
		/// </summary>
		private int FanModeIndex;

		/// <summary>
		/// Point the tip was last laid out for, so repeated moves over the same point do not lay it
		/// out again.
		/// </summary>
		private int FanTipIndex = -1;

		/// <summary>
		/// Monitor entry shown on the first plot and in the radiator speed text; SetMode resets it
		/// to 0 outside Customize.
		/// </summary>
		private int ClickIndex;

		/// <summary>
		/// Field 14 of the monitor reply.
		/// </summary>
		private int CurTemp;

		private string StrBuffer = "";

		/// <summary>
		/// One plain view per canvas, indexed 0 radiator, 1 pump, 2 CPU; shown with four points for
		/// every mode except Silent and Customize.
		/// </summary>
		internal View_SamrtFAN[] _View_SamrtFAN = new View_SamrtFAN[3];

		/// <summary>
		/// Latest speed and duty of five fans, from fields 4 to 13 of the monitor reply.
		/// </summary>
		private CW_MainWindow_S.FanMonitor[] CurFanMonitor = new CW_MainWindow_S.FanMonitor[5];

		/// <summary>
		/// Fields 0 to 3 of the monitor reply.
		/// </summary>
		private int[] Temperature = new int[4];

		/// <summary>
		/// Customize views are the only ones wired for press and release, so only they let points
		/// be dragged.
		/// </summary>
		internal View_SamrtFAN_Customize[] _View_SamrtFAN_Customize = new View_SamrtFAN_Customize[3];

		/// <summary>
		/// Silent views are drawn with five points, matching the five filled rows of mode 1.
		/// </summary>
		internal View_SamrtFAN_Silent[] _View_SamrtFAN_Silent = new View_SamrtFAN_Silent[3];

		/// <summary>
		/// Per fan row and per point, a hit box {left, top, right, bottom} in view pixels. Ten
		/// slots per row are allocated, but CalculBallPoint fills only four or five.
		/// </summary>
		private double[][][] CurBorderPoint = new double[5][][];

		/// <summary>
		/// Per mode, how many leading point slots of FanDatas_S360 are filled; the remaining slots
		/// are zero.
		/// </summary>
		private int[] FanCount_S360 = new int[5] { 4, 5, 4, 7, 4 };

		/// <summary>
		/// Default curves indexed [mode, fan, point, 0 temperature or 1 duty]. Mode 4 holds the
		/// Customize defaults that CompareFanData and CopyFanData restore from; being internal
		/// static, it is readable without an instance.
		/// </summary>
		internal static readonly byte[,,,] FanDatas_S360 = new byte[5, 5, 7, 2]
		{
			{
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 50 },
					{ 40, 70 },
					{ 70, 100 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 60, 40 },
					{ 70, 50 },
					{ 95, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 49, 0 },
					{ 50, 28 },
					{ 60, 35 },
					{ 80, 50 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 49, 0 },
					{ 50, 28 },
					{ 60, 35 },
					{ 80, 50 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 49, 0 },
					{ 50, 28 },
					{ 60, 35 },
					{ 80, 50 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 49, 50 },
					{ 50, 50 },
					{ 60, 70 },
					{ 80, 100 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 49, 0 },
					{ 50, 20 },
					{ 60, 30 },
					{ 80, 40 },
					{ 90, 50 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 35, 28 },
					{ 40, 50 },
					{ 50, 70 },
					{ 70, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 50 },
					{ 50, 70 },
					{ 70, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 50 },
					{ 50, 70 },
					{ 70, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 70 },
					{ 40, 100 },
					{ 50, 100 },
					{ 60, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 40, 40 },
					{ 70, 70 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 35, 30 },
					{ 40, 40 },
					{ 50, 50 },
					{ 60, 60 },
					{ 70, 70 },
					{ 80, 80 },
					{ 90, 100 }
				},
				{
					{ 35, 0 },
					{ 40, 0 },
					{ 50, 0 },
					{ 60, 40 },
					{ 70, 50 },
					{ 80, 60 },
					{ 90, 100 }
				},
				{
					{ 35, 0 },
					{ 40, 30 },
					{ 50, 40 },
					{ 60, 50 },
					{ 70, 60 },
					{ 80, 70 },
					{ 90, 100 }
				},
				{
					{ 35, 50 },
					{ 40, 50 },
					{ 50, 70 },
					{ 60, 100 },
					{ 70, 100 },
					{ 80, 100 },
					{ 90, 100 }
				},
				{
					{ 35, 20 },
					{ 40, 30 },
					{ 50, 40 },
					{ 60, 50 },
					{ 70, 50 },
					{ 90, 70 },
					{ 99, 100 }
				}
			},
			{
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 28 },
					{ 40, 40 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 60 },
					{ 40, 70 },
					{ 70, 100 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 60, 40 },
					{ 70, 50 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			}
		};

		/// <summary>
		/// Same layout as FanCount_S360, used for series 7 and 8.
		/// </summary>
		private int[] FanCount_D360 = new int[5] { 4, 5, 4, 7, 4 };

		/// <summary>
		/// Defaults used instead of FanDatas_S360 when ModelSeries is 7 or 8, in the same layout.
		/// </summary>
		private byte[,,,] FanDatas_D360 = new byte[5, 5, 7, 2]
		{
			{
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 90, 70 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 50 },
					{ 40, 70 },
					{ 70, 100 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 60, 50 },
					{ 70, 60 },
					{ 90, 80 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 50, 20 },
					{ 50, 20 },
					{ 60, 30 },
					{ 80, 50 },
					{ 90, 50 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 50, 20 },
					{ 50, 20 },
					{ 60, 30 },
					{ 80, 50 },
					{ 90, 50 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 50, 20 },
					{ 50, 20 },
					{ 60, 30 },
					{ 80, 50 },
					{ 90, 50 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 50, 50 },
					{ 50, 50 },
					{ 60, 70 },
					{ 80, 100 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 50, 20 },
					{ 50, 20 },
					{ 60, 30 },
					{ 80, 50 },
					{ 90, 60 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 35, 20 },
					{ 40, 50 },
					{ 60, 70 },
					{ 75, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 40, 50 },
					{ 60, 70 },
					{ 75, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 40, 50 },
					{ 60, 70 },
					{ 75, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 70 },
					{ 40, 100 },
					{ 50, 100 },
					{ 75, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 40, 40 },
					{ 70, 80 },
					{ 90, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			},
			{
				{
					{ 35, 30 },
					{ 40, 40 },
					{ 50, 50 },
					{ 60, 60 },
					{ 70, 70 },
					{ 80, 80 },
					{ 90, 100 }
				},
				{
					{ 35, 0 },
					{ 40, 0 },
					{ 50, 0 },
					{ 60, 40 },
					{ 70, 50 },
					{ 80, 60 },
					{ 90, 100 }
				},
				{
					{ 35, 0 },
					{ 40, 30 },
					{ 50, 40 },
					{ 60, 50 },
					{ 70, 60 },
					{ 80, 70 },
					{ 90, 100 }
				},
				{
					{ 35, 50 },
					{ 40, 50 },
					{ 50, 70 },
					{ 60, 100 },
					{ 70, 100 },
					{ 80, 100 },
					{ 90, 100 }
				},
				{
					{ 35, 20 },
					{ 40, 30 },
					{ 50, 40 },
					{ 60, 50 },
					{ 70, 50 },
					{ 90, 70 },
					{ 99, 100 }
				}
			},
			{
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 50, 50 },
					{ 70, 70 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 60 },
					{ 40, 70 },
					{ 70, 100 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				},
				{
					{ 35, 20 },
					{ 60, 50 },
					{ 70, 60 },
					{ 81, 100 },
					{ 0, 0 },
					{ 0, 0 },
					{ 0, 0 }
				}
			}
		};

		/// <summary>
		/// Fan rows shown by views 0, 1 and 2.
		/// </summary>
		private byte[] ListIndex = new byte[3] { 0, 3, 4 };

		/// <summary>
		/// Set during a hover scan when any hit box contains the pointer.
		/// </summary>
		private bool GetBool;

		/// <summary>
		/// True until Loaded and again after Unloaded; while it is set, ThreadUpdateUI updates the
		/// speed texts but not the plots.
		/// </summary>
		private bool bUnLoad = true;

		/// <summary>
		/// Whether each view's Customize curve differs from the defaults; SetMode uses it to
		/// restore the reset buttons' visibility.
		/// </summary>
		private bool[] ResetButton = new bool[3];

		/// <summary>
		/// What the not-saved popup was raised for: 0 for closing the page, 1 to 3 for switching to
		/// Balance, Silent or GameMode. btn_Discard closes the page on 0 and otherwise calls
		/// SetMode.
		/// </summary>
		private int iNotSaveStatus;

		/// <summary>
		/// Set at the end of the constructor; UI_Refresh and RdMode_Click do nothing before that.
		/// </summary>
		public bool bInitial;

		/// <summary>
		/// Builds the page and its nine overlay views. It must finish before UI_Refresh or
		/// RdMode_Click act, since both check bInitial.
		/// </summary>
		public CW_MainWindow_S()
		{
			InitializeComponent();
			DataCenter.cw_main_window_s = this;
			// Series 7 and 8 use the D360 defaults and every other value uses S360. CompareFanData
			// and CopyFanData repeat the same test, so they compare with and restore from the same
			// table.
			if (DataCenter._MainUI.ModelSeries == 7 || DataCenter._MainUI.ModelSeries == 8)
			{
				DataCenter.FanCount_Common = FanCount_D360;
				SetFanDatas(FanDatas_D360);
			}
			else
			{
				DataCenter.FanCount_Common = FanCount_S360;
				SetFanDatas(FanDatas_S360);
			}
			// All three view kinds share one margin and are stacked on the same canvas, so
			// visibility alone decides which one is seen. Tag holds the view index that the
			// handlers cast back to find the array slot and the fan row.
			for (int i = 0; i < 3; i++)
			{
				_View_SamrtFAN[i] = new View_SamrtFAN();
				_View_SamrtFAN[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
				_View_SamrtFAN[i].HorizontalAlignment = HorizontalAlignment.Left;
				_View_SamrtFAN[i].VerticalAlignment = VerticalAlignment.Top;
				_View_SamrtFAN[i].ClipToBounds = true;
				_View_SamrtFAN[i].Tag = i;
				_View_SamrtFAN[i].PreviewMouseMove += _View_SamrtFAN_PreviewMouseMove;
				_View_SamrtFAN[i].MouseLeave += _View_SamrtFAN_MouseLeave;
				_View_SamrtFAN_Silent[i] = new View_SamrtFAN_Silent();
				_View_SamrtFAN_Silent[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
				_View_SamrtFAN_Silent[i].HorizontalAlignment = HorizontalAlignment.Left;
				_View_SamrtFAN_Silent[i].VerticalAlignment = VerticalAlignment.Top;
				_View_SamrtFAN_Silent[i].ClipToBounds = true;
				_View_SamrtFAN_Silent[i].Tag = i;
				_View_SamrtFAN_Silent[i].PreviewMouseMove += _View_SamrtFAN_PreviewMouseMove;
				_View_SamrtFAN_Silent[i].MouseLeave += _View_SamrtFAN_MouseLeave;
				_View_SamrtFAN_Customize[i] = new View_SamrtFAN_Customize();
				_View_SamrtFAN_Customize[i].Margin = new Thickness(69.0, 55.0, 0.0, 0.0);
				_View_SamrtFAN_Customize[i].HorizontalAlignment = HorizontalAlignment.Left;
				_View_SamrtFAN_Customize[i].VerticalAlignment = VerticalAlignment.Top;
				_View_SamrtFAN_Customize[i].ClipToBounds = true;
				_View_SamrtFAN_Customize[i].Tag = i;
				// Only Customize views get press and release handlers, so FocusIndex can become
				// non-negative only from them.
				_View_SamrtFAN_Customize[i].PreviewMouseLeftButtonDown += _View_SamrtFAN_PreviewMouseLeftButtonDown;
				_View_SamrtFAN_Customize[i].PreviewMouseLeftButtonUp += _View_SamrtFAN_PreviewMouseLeftButtonUp;
				_View_SamrtFAN_Customize[i].PreviewMouseMove += _View_SamrtFAN_PreviewMouseMove;
				_View_SamrtFAN_Customize[i].MouseLeave += _View_SamrtFAN_MouseLeave;
			}
			// Canvas order fixes the view index: 0 radiator, 1 pump, 2 CPU.
			Canvas_Smart_Radiator.Children.Add(_View_SamrtFAN[0]);
			Canvas_Smart_Pump.Children.Add(_View_SamrtFAN[1]);
			Canvas_Smart_CPU.Children.Add(_View_SamrtFAN[2]);
			Canvas_Smart_Radiator.Children.Add(_View_SamrtFAN_Silent[0]);
			Canvas_Smart_Pump.Children.Add(_View_SamrtFAN_Silent[1]);
			Canvas_Smart_CPU.Children.Add(_View_SamrtFAN_Silent[2]);
			Canvas_Smart_Radiator.Children.Add(_View_SamrtFAN_Customize[0]);
			Canvas_Smart_Pump.Children.Add(_View_SamrtFAN_Customize[1]);
			Canvas_Smart_CPU.Children.Add(_View_SamrtFAN_Customize[2]);
			// The inner point arrays stay null until CalculBallPoint fills them.
			for (int j = 0; j < 5; j++)
			{
				CurBorderPoint[j] = new double[10][];
			}
			bInitial = true;
		}

		/// <summary>
		/// Puts a curve table into DataCenter's tables, as this page and CW_MainWindow (K series)
		/// load them.
		/// </summary>
		internal static void SetFanDatas(byte[,,,] FanDatas)
		{
			// The defaults are copied into a fresh array so that dragging points edits only
			// DataCenter's copy. The page's own tables stay as the reference for CompareFanData
			// and CopyFanData.
			DataCenter.FanDatas_Common = new byte[5, 5, 7, 2];
			Buffer.BlockCopy(FanDatas, 0, DataCenter.FanDatas_Common, 0, FanDatas.Length);
			// 280 bytes is 4 × 5 × 7 × 2, the start of mode 4, and 70 bytes is its 5 fans × 7
			// points × 2 values.
			DataCenter.FanDatas_CustomDefault = new byte[70];
			Buffer.BlockCopy(FanDatas, 280, DataCenter.FanDatas_CustomDefault, 0, 70);
		}

		/// <summary>
		/// Reports whether any of the first iArrSize points of Customize fans iStartItem up to, but
		/// not including, iEndItem differ from the series defaults. It stops at the first
		/// difference. For example, (3, 4, 4) checks only fan 3's four points, which decides
		/// bt_Reset2.
		/// </summary>
		private bool CompareFanData(int iStartItem, int iEndItem, int iArrSize)
		{
			if (DataCenter._MainUI.ModelSeries == 7 || DataCenter._MainUI.ModelSeries == 8)
			{
				for (int i = iStartItem; i < iEndItem; i++)
				{
					for (int j = 0; j < iArrSize; j++)
					{
						if (DataCenter.FanDatas_Common[4, i, j, 0] != FanDatas_D360[4, i, j, 0] || DataCenter.FanDatas_Common[4, i, j, 1] != FanDatas_D360[4, i, j, 1])
						{
							return true;
						}
					}
				}
			}
			else
			{
				for (int k = iStartItem; k < iEndItem; k++)
				{
					for (int l = 0; l < iArrSize; l++)
					{
						if (DataCenter.FanDatas_Common[4, k, l, 0] != FanDatas_S360[4, k, l, 0] || DataCenter.FanDatas_Common[4, k, l, 1] != FanDatas_S360[4, k, l, 1])
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private void CopyFanData(int iStartItem, int iEndItem)
		{
			// Restores Customize fans [iStartItem, iEndItem) from the defaults. Both arrays are
			// byte arrays laid out row-major, so byte offsets equal element offsets, and each fan
			// row is 7 × 2 = 14 bytes after mode 4's start at 280. For (3, 4): offset 280 + 42 =
			// 322, length 14. All seven point slots are copied, not just the drawn ones.
			int num = 280 + iStartItem * 7 * 2;
			int num2 = (iEndItem - iStartItem) * 7 * 2;
			if (DataCenter._MainUI.ModelSeries == 7 || DataCenter._MainUI.ModelSeries == 8)
			{
				Buffer.BlockCopy(FanDatas_D360, num, DataCenter.FanDatas_Common, num, num2);
			}
			else
			{
				Buffer.BlockCopy(FanDatas_S360, num, DataCenter.FanDatas_Common, num, num2);
			}
		}

		/// <summary>
		/// Syncs the page with MainData.CurrentMode: texts, radio button, background images and
		/// which view each canvas shows, with balls loaded from DataCenter's curve table.
		/// </summary>
		private void UI_Refresh()
		{
			if (!bInitial)
			{
				return;
			}
			try
			{
				// The work is queued on the dispatcher, so it runs after the caller returns; the
				// catch around it sees only errors raised while queuing.
				base.Dispatcher.BeginInvoke((Action)delegate
				{
					CanvasMain.SetResourceReference(Panel.BackgroundProperty, "Coreliquid_Background_Color");
					Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
					tb_RadiatorFan.Text = base.TryFindResource("CoreliquidStringRadiatorFan") as string;
					tb_PumpFan.Text = base.TryFindResource("CoreliquidStringPUMPFan") as string;
					tb_CPUFan.Text = base.TryFindResource("CoreliquidStringWaterBlockFan") as string;
					tb_CustomizeFan.Text = base.TryFindResource("CoreliquidStringCustomizeFan") as string;
					tb_FanWarning.Text = base.TryFindResource("CoreliquidStringFanWarning") as string;
					FanModeIndex = MainData.CurrentMode;
					// Customize sends no command here, while the other modes resend their mode
					// command to the device on every refresh.
					if (MainData.CurrentMode == 4)
					{
						MainData.sFanMode = "Customize";
						rdbCustomize.IsChecked = true;
						Image_Smart_Radiator.Source = base.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
						Image_Smart_Pump.Source = base.TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
						Image_Smart_CPU.Source = base.TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource;
						Canvas_FanSettingLine.Visibility = Visibility.Visible;
						tb_CustomizeFan.Visibility = Visibility.Visible;
						tb_FanWarning.Visibility = Visibility.Visible;
						for (int i = 0; i < 3; i++)
						{
							switch (i)
							{
							case 0:
								CurFanIndex = 0;
								break;
							case 1:
								CurFanIndex = 3;
								break;
							case 2:
								CurFanIndex = 4;
								break;
							}
							// Customize views always get four points, matching mode 4's filled
							// rows.
							for (int j = 0; j < 4; j++)
							{
								_View_SamrtFAN_Customize[i].SetSmartBall(j + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, j, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, j, 1]);
							}
							_View_SamrtFAN[i].Visibility = Visibility.Collapsed;
							_View_SamrtFAN_Silent[i].Visibility = Visibility.Collapsed;
							_View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
						}
						// Each reset button is shown only if its view's fans differ from the
						// defaults; bt_Reset1 covers rows 0 to 2, although view 0 draws only row
						// 0.
						ResetButton[0] = CompareFanData(0, 3, 4);
						bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[1] = CompareFanData(3, 4, 4);
						bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[2] = CompareFanData(4, 5, 4);
						bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
					}
					else
					{
						switch (MainData.CurrentMode)
						{
						case 1:
							MainData.sFanMode = "Silent";
							rdbSilent.IsChecked = true;
							C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
							break;
						case 2:
							MainData.sFanMode = "GameMode";
							rdbGameMode.IsChecked = true;
							C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
							break;
						// Any mode other than 1, 2 or 4 checks Balance and sends its command, but
						// FanModeIndex keeps CurrentMode's value for the tables.
						default:
							MainData.sFanMode = "Balance";
							rdbBalance.IsChecked = true;
							C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
							break;
						}
						Image_Smart_Radiator.Source = base.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
						Image_Smart_Pump.Source = base.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
						Image_Smart_CPU.Source = base.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
						Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
						tb_CustomizeFan.Visibility = Visibility.Collapsed;
						tb_FanWarning.Visibility = Visibility.Collapsed;
						for (int k = 0; k < 3; k++)
						{
							switch (k)
							{
							case 0:
								CurFanIndex = 0;
								break;
							case 1:
								CurFanIndex = 3;
								break;
							case 2:
								CurFanIndex = 4;
								break;
							}
							// Silent views draw five points because mode 1's rows fill five slots.
							if (FanModeIndex == 1)
							{
								for (int l = 0; l < 5; l++)
								{
									_View_SamrtFAN_Silent[k].SetSmartBall(l + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, l, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, l, 1]);
								}
								_View_SamrtFAN[k].Visibility = Visibility.Collapsed;
								_View_SamrtFAN_Silent[k].Visibility = Visibility.Visible;
							}
							else
							{
								for (int m = 0; m < 4; m++)
								{
									_View_SamrtFAN[k].SetSmartBall(m + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, m, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, m, 1]);
								}
								_View_SamrtFAN[k].Visibility = Visibility.Visible;
								_View_SamrtFAN_Silent[k].Visibility = Visibility.Collapsed;
							}
							_View_SamrtFAN_Customize[k].Visibility = Visibility.Collapsed;
						}
						// Hit boxes are rebuilt here only for non-Customize modes.
						CalculBallPoint();
					}
				});
			}
			catch (Exception ex)
			{
				DataCenter.Print("UI_Refresh : " + ex.Message);
			}
		}

		/// <summary>
		/// Refreshes the page each time it enters the tree, then clears bUnLoad so ThreadUpdateUI
		/// moves the live markers again.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				DataCenter.Print("Coreliquid S Loaded");
				UI_Refresh();
				bUnLoad = false;
				// On UI platforms 5 and 6, the background resource is first tried as an image; if
				// building that brush throws, the resource is used as a solid colour. UI_Refresh's
				// queued work sets a resource reference on the same property and runs after this
				// handler.
				if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6)
				{
					try
					{
						CanvasMain.Background = new ImageBrush(base.TryFindResource("Coreliquid_Background_Color") as BitmapImage);
					}
					catch
					{
						CanvasMain.Background = base.TryFindResource("Coreliquid_Background_Color") as SolidColorBrush;
					}
				}
				else
				{
					CanvasMain.Background = base.TryFindResource("Coreliquid_Background_Color") as SolidColorBrush;
				}
				// Only visible views are asked to redraw.
				for (int i = 0; i < 3; i++)
				{
					if (_View_SamrtFAN[i].Visibility == Visibility.Visible)
					{
						_View_SamrtFAN[i].InvalidateVisual();
					}
					if (_View_SamrtFAN_Customize[i].Visibility == Visibility.Visible)
					{
						_View_SamrtFAN_Customize[i].InvalidateVisual();
					}
				}
			}
			catch (Exception ex)
			{
				DataCenter.Print("UI Loaded : " + ex.Message);
			}
		}

		/// <summary>
		/// Stops plot updates in ThreadUpdateUI; the speed texts on the advanced page keep
		/// updating.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			DataCenter.Print("Coreliquid S UnLoaded");
			bUnLoad = true;
		}

		/// <summary>
		/// Closes the page unless Customize is active and EX_ProfileData.CheckProfile(false)
		/// reports true; in that case the not-saved popup is shown and the page stays.
		/// iNotSaveStatus 0 makes btn_Discard finish the close.
		/// </summary>
		internal void Button_Close_Click(object sender, RoutedEventArgs e)
		{
			iNotSaveStatus = 0;
			if (MainData.CurrentMode == 4 && EX_ProfileData.CheckProfile(false))
			{
				Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
				return;
			}
			// Closing empties the host grid and shows its main canvas, then tells the host module
			// to close and sends "name;1" or "name;0" from CheckProfile(true).
			DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Children.Clear();
			DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Visibility = Visibility.Collapsed;
			DataCenter._CoolingWizard_Corequid.Canvas_Main.Visibility = Visibility.Visible;
			DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
			DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(EX_ProfileData.CheckProfile(true) ? 1 : 0)}");
		}

		/// <summary>
		/// Handles a mode radio: records the chosen mode name and what the popup would be for, then
		/// either applies the mode or, when leaving Customize while CheckProfile(false) is true,
		/// shows the popup. An unknown name leaves sFanMode as it was. While the popup is open,
		/// sFanMode already holds the new name; btn_Cancel puts it back.
		/// </summary>
		private void RdMode_Click(string name)
		{
			if (!bInitial)
			{
				return;
			}
			DataCenter.Print("rdbMode_Checked");
			switch (name)
			{
			case "rdbBalance":
				iNotSaveStatus = 1;
				MainData.sFanMode = "Balance";
				break;
			case "rdbSilent":
				iNotSaveStatus = 2;
				MainData.sFanMode = "Silent";
				break;
			case "rdbGameMode":
				iNotSaveStatus = 3;
				MainData.sFanMode = "GameMode";
				break;
			case "rdbCustomize":
				MainData.sFanMode = "Customize";
				break;
			}
			// Picking Customize never raises the popup.
			if (!(MainData.sFanMode == "Customize") && MainData.CurrentMode == 4 && EX_ProfileData.CheckProfile(false))
			{
				Grid_PopNotSaveMessage.Visibility = Visibility.Visible;
			}
			else
			{
				SetMode();
			}
		}

		/// <summary>
		/// Shared Checked handler for all four radios; the radio's Name selects the mode. Checked
		/// fires only when a radio becomes checked, so choosing the selected mode again does
		/// nothing.
		/// </summary>
		private void rdbMode_Checked(object sender, RoutedEventArgs e)
		{
			string name = ((RadioButton)sender).Name;
			RdMode_Click(name);
		}

		/// <summary>
		/// Rebuilds hit boxes for all five fan rows of the current mode: five points in Silent,
		/// four otherwise. Temperature T maps to x = 6·T and duty D to y = 3.15·(100 − D), so 0 to
		/// 100 spans 600 by 315 pixels with duty 100 at the top, and each box is 32 pixels square
		/// around that centre. Example: T 40 and D 50 give centre (240, 157.5) and a box from (224,
		/// 141.5) to (256, 173.5).
		/// </summary>
		private void CalculBallPoint()
		{
			for (int i = 0; i < 5; i++)
			{
				if (FanModeIndex == 1)
				{
					for (int j = 0; j < 5; j++)
					{
						CurBorderPoint[i][j] = new double[4];
						CurBorderPoint[i][j][0] = (double)(DataCenter.FanDatas_Common[FanModeIndex, i, j, 0] * 6) - 16.0;
						CurBorderPoint[i][j][1] = (double)(100 - DataCenter.FanDatas_Common[FanModeIndex, i, j, 1]) * 3.15 - 16.0;
						CurBorderPoint[i][j][2] = CurBorderPoint[i][j][0] + 32.0;
						CurBorderPoint[i][j][3] = CurBorderPoint[i][j][1] + 32.0;
					}
					continue;
				}
				for (int k = 0; k < 4; k++)
				{
					CurBorderPoint[i][k] = new double[4];
					CurBorderPoint[i][k][0] = (double)(DataCenter.FanDatas_Common[FanModeIndex, i, k, 0] * 6) - 16.0;
					CurBorderPoint[i][k][1] = (double)(100 - DataCenter.FanDatas_Common[FanModeIndex, i, k, 1]) * 3.15 - 16.0;
					CurBorderPoint[i][k][2] = CurBorderPoint[i][k][0] + 32.0;
					CurBorderPoint[i][k][3] = CurBorderPoint[i][k][1] + 32.0;
				}
			}
		}

		/// <summary>
		/// Shows the tip for point FanIndex of row CurFanIndex near view VieiwIndex, or hides it
		/// when FanIndex is -1. It reads CurFanIndex, so the caller must set that first.
		/// </summary>
		private void Show_FAN_Tip(int FanIndex, int VieiwIndex)
		{
			if (FanIndex == -1)
			{
				if (Grid_Tip.Visibility != Visibility.Hidden)
				{
					Grid_Tip.Visibility = Visibility.Hidden;
				}
				return;
			}
			// Layout is redone only when the tip was not visible or the point changed.
			if (Grid_Tip.Visibility != Visibility.Visible || FanIndex != FanTipIndex)
			{
				FanTipIndex = FanIndex;
				Grid_Tip.Visibility = Visibility.Visible;
				double num = 0.0;
				double num2 = 0.0;
				double num3 = 0.0;
				double num4 = 0.0;
				// The text gives duty, then temperature. For Fahrenheit, T·9/5 is rounded and 32
				// is added: 35 gives 315/5 = 63, then 95, so duty 28 reads "28% 95°F".
				string text = string.Format((MainData.PELRAVELTempUnit == 0) ? "{0}% {1}°C" : "{0}% {1}°F", DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FanIndex, 1], (MainData.PELRAVELTempUnit == 0) ? DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FanIndex, 0] : (Convert.ToInt32((double)((int)DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FanIndex, 0] * 9) / 5.0) + 32.0));
				Label_FAN_Tip.Text = text;
				int length = text.Length;
				// The tip goes below the box's bottom-right corner, shifted left 15 pixels per
				// character and offset by the canvas's margin into page coordinates. An
				// 8-character text shifts 120 pixels left.
				if (VieiwIndex == 0)
				{
					num = Canvas_Smart_Radiator.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - (double)(length * 15);
					num2 = Canvas_Smart_Radiator.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40.0;
				}
				else if (VieiwIndex == 1)
				{
					num = Canvas_Smart_Pump.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - (double)(length * 15);
					num2 = Canvas_Smart_Pump.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40.0;
				}
				else
				{
					num = Canvas_Smart_CPU.Margin.Left + CurBorderPoint[CurFanIndex][FanIndex][2] - (double)(length * 15);
					num2 = Canvas_Smart_CPU.Margin.Top + CurBorderPoint[CurFanIndex][FanIndex][3] + 40.0;
				}
				// The right and bottom margins size the grid to about 18 pixels per character and
				// 50 pixels tall.
				num3 = CanvasMain.Width - num - (double)(text.Length * 18);
				num4 = CanvasMain.Height - num2 - 50.0;
				Grid_Tip.Margin = new Thickness(num, num2, num3, num4);
			}
		}

		/// <summary>
		/// Starts a drag on a Customize view: it hides the tip and picks the point under the
		/// pointer in the current row, leaving FocusIndex at -1 when the press hits none. The row
		/// is whatever CurFanIndex the last move set. Any error, such as a sender that is not the
		/// cast type, is swallowed.
		/// </summary>
		private void _View_SamrtFAN_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				Grid_Tip.Visibility = Visibility.Hidden;
				int num = 0;
				if (MainData.sFanMode.Contains("Customize"))
				{
					num = (int)(sender as View_SamrtFAN_Customize).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN_Customize[num]);
				}
				else if (MainData.sFanMode.Contains("Silent"))
				{
					num = (int)(sender as View_SamrtFAN_Silent).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN_Silent[num]);
				}
				else
				{
					num = (int)(sender as View_SamrtFAN).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN[num]);
				}
				FocusIndex = -1;
				// Four points are searched in every mode except Silent.
				FocusIndex = FindFanPoint(FanModeIndex, CurFanIndex, (FanModeIndex == 1) ? 5 : 4, CurPoint);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The point of fan CurFanIndex's curve in mode FanModeIndex that a press at CurPoint
		/// (view pixels) picks, or -1; CW_MainWindow's Customize views use it too.
		/// </summary>
		internal static int FindFanPoint(int FanModeIndex, int CurFanIndex, int Count, Point CurPoint)
		{
			// Inverse of the CalculBallPoint mapping. Convert.ToByte rounds; a press left of or
			// below the plot is taken as 0.
			byte MoveT = Convert.ToByte(Math.Max(0.0, CurPoint.X / 6.0));
			byte MoveD = Convert.ToByte(Math.Max(0.0, (315.0 - CurPoint.Y) / 3.15));
			for (int i = 0; i < Count; i++)
			{
				// A point matches when both values differ by less than 3, that is by at most 2
				// units, roughly 12 by 6.3 pixels around the ball. The first match in index order
				// wins.
				if (Math.Abs(DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, i, 0] - MoveT) < 3f && Math.Abs(DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, i, 1] - MoveD) < 3f)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Ends a drag. When one was active, hit boxes are rebuilt from the moved values and, in
		/// Customize, the reset buttons are recomputed. FocusIndex is cleared either way.
		/// </summary>
		private void _View_SamrtFAN_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (FocusIndex > -1)
				{
					CalculBallPoint();
					if (FanModeIndex == 4)
					{
						ResetButton[0] = CompareFanData(0, 3, 4);
						bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[1] = CompareFanData(3, 4, 4);
						bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[2] = CompareFanData(4, 5, 4);
						bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
					}
				}
				FocusIndex = -1;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Serves both dragging and hover: it maps the view's Tag to a fan row, then either moves
		/// the focused point or scans the hit boxes for a highlight and a tip.
		/// </summary>
		private void _View_SamrtFAN_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				int d = 0;
				if (MainData.sFanMode.Contains("Customize"))
				{
					d = (int)(sender as View_SamrtFAN_Customize).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN_Customize[d]);
				}
				else if (MainData.sFanMode.Contains("Silent"))
				{
					d = (int)(sender as View_SamrtFAN_Silent).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN_Silent[d]);
				}
				else
				{
					d = (int)(sender as View_SamrtFAN).Tag;
					CurPoint = e.GetPosition(_View_SamrtFAN[d]);
				}
				switch (d)
				{
				case 0:
					CurFanIndex = 0;
					break;
				case 1:
					CurFanIndex = 3;
					break;
				case 2:
					CurFanIndex = 4;
					break;
				}
				// Point count for the hover scan: five in Silent, four otherwise.
				int num = ((FanModeIndex == 1) ? 5 : 4);
				// While dragging, the hit boxes are left as they were; they are rebuilt on release
				// or leave. The dragged ball is always drawn on the Customize view, the only kind
				// that can start a drag.
				if (FocusIndex > -1)
				{
					if (MoveFanPoint(FanModeIndex, CurFanIndex, FocusIndex, CurPoint, out MoveT, out MoveD))
					{
						_View_SamrtFAN_Customize[d].SetSmartBall(FocusIndex + 1, MoveT, MoveD);
					}
				}
				else
				{
					GetBool = false;
					for (int i = 0; i < num; i++)
					{
						// The inequalities are strict, so a pointer exactly on a box edge counts
						// as outside. The first matching point wins, so overlapping boxes favour
						// the lower index.
						if (CurPoint.X > CurBorderPoint[CurFanIndex][i][0] && CurPoint.X < CurBorderPoint[CurFanIndex][i][2] && CurPoint.Y > CurBorderPoint[CurFanIndex][i][1] && CurPoint.Y < CurBorderPoint[CurFanIndex][i][3])
						{
							GetBool = true;
							if (MainData.sFanMode.Contains("Customize"))
							{
								_View_SamrtFAN_Customize[d].SetSmartBallColor(i, MouseIn: true);
							}
							else if (MainData.sFanMode.Contains("Silent"))
							{
								_View_SamrtFAN_Silent[d].SetSmartBallColor(i, MouseIn: true);
							}
							else
							{
								_View_SamrtFAN[d].SetSmartBallColor(i, MouseIn: true);
							}
							Show_FAN_Tip(i, d);
							break;
						}
					}
					// When no box is hit, the highlight is cleared through index 0 with MouseIn
					// false, and the tip is hidden.
					if (!GetBool)
					{
						if (MainData.sFanMode.Contains("Customize"))
						{
							_View_SamrtFAN_Customize[d].SetSmartBallColor(0, MouseIn: false);
						}
						else if (MainData.sFanMode.Contains("Silent"))
						{
							_View_SamrtFAN_Silent[d].SetSmartBallColor(0, MouseIn: false);
						}
						else
						{
							_View_SamrtFAN[d].SetSmartBallColor(0, MouseIn: false);
						}
						Show_FAN_Tip(-1, -1);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Moves point FocusIndex of fan CurFanIndex's curve in mode FanModeIndex to the pointer at
		/// CurPoint (view pixels), within the fan's limits and the curve's order, and gives the
		/// temperature and duty it takes; false when the move is dropped. CW_MainWindow's
		/// Customize views use it too.
		/// </summary>
		internal static bool MoveFanPoint(int FanModeIndex, int CurFanIndex, int FocusIndex, Point CurPoint, out byte MoveT, out byte MoveD)
		{
			// maxValue and minValue bound duty; maxValue2 and minValue2 bound temperature.
			byte maxValue = 100;
			byte minValue = 0;
			byte maxValue2 = 100;
			byte minValue2 = 0;
			// Per-row limits: the first three points stay at or below 80 degrees and the last is
			// pinned to 81. Row 0's last point needs a duty of at least 70. Row 3 needs at least
			// 60 on its first three points and pins its last at 100. Row 4's last point needs at
			// least 40. Rows 1 and 2 keep 0 to 100.
			switch (CurFanIndex)
			{
			case 0:
				if (FocusIndex < 3)
				{
					maxValue2 = 80;
				}
				else
				{
					minValue2 = 81;
					maxValue2 = 81;
					minValue = 70;
				}
				break;
			case 3:
				if (FocusIndex < 3)
				{
					maxValue2 = 80;
					minValue = 60;
				}
				else
				{
					minValue2 = 81;
					maxValue2 = 81;
					minValue = 100;
				}
				break;
			case 4:
				if (FocusIndex < 3)
				{
					maxValue2 = 80;
				}
				else
				{
					minValue2 = 81;
					maxValue2 = 81;
					minValue = 40;
				}
				break;
			}
			// Convert.ToByte rounds halves to even and throws OverflowException above 255. That
			// happens past 1530 pixels to the right, or above 488.25 pixels over the plot for
			// duty; the calling handler's catch absorbs it.
			MoveT = Convert.ToByte(Math.Max(0.0, CurPoint.X / 6.0));
			if (MoveT > 100)
			{
				MoveT = 100;
			}
			else if (MoveT < 0)
			{
				MoveT = 0;
			}
			if (MoveT > maxValue2)
			{
				MoveT = maxValue2;
			}
			else if (MoveT < minValue2)
			{
				MoveT = minValue2;
			}
			MoveD = Convert.ToByte(Math.Max(0.0, (315.0 - CurPoint.Y) / 3.15));
			if (MoveD > 100)
			{
				MoveD = 100;
			}
			else if (MoveD < 0)
			{
				MoveD = 0;
			}
			// Example: row 3, point 1, pointer at (300, 100) gives T = 50 and D = round(215 / 3.15
			// = 68.25) = 68, which passes the 60 minimum.
			if (MoveD > maxValue)
			{
				MoveD = maxValue;
			}
			else if (MoveD < minValue)
			{
				MoveD = minValue;
			}
			// The new point is stored only if it keeps the curve ordered: temperature strictly
			// between its neighbours and duty between them inclusive, with each end point checking
			// its single neighbour. Otherwise nothing changes and false is returned, so the ball
			// stays put.
			if (FocusIndex == 0)
			{
				if (MoveT < DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex + 1, 0] && MoveD <= DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex + 1, 1])
				{
					DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 0] = MoveT;
					DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 1] = MoveD;
					return true;
				}
			}
			else if (FocusIndex == 3)
			{
				if (MoveT > DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex - 1, 0] && MoveD >= DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex - 1, 1])
				{
					DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 0] = MoveT;
					DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 1] = MoveD;
					return true;
				}
			}
			else if (MoveT > DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex - 1, 0] && MoveT < DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex + 1, 0] && MoveD >= DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex - 1, 1] && MoveD <= DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex + 1, 1])
			{
				DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 0] = MoveT;
				DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, FocusIndex, 1] = MoveD;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Leaving a view clears its highlight and the tip and ends any drag just as a button
		/// release would, so a drag does not resume when the pointer returns.
		/// </summary>
		private void _View_SamrtFAN_MouseLeave(object sender, MouseEventArgs e)
		{
			try
			{
				Grid_Tip.Visibility = Visibility.Hidden;
				int num = 0;
				if (MainData.sFanMode.Contains("Customize"))
				{
					num = (int)(sender as View_SamrtFAN_Customize).Tag;
					_View_SamrtFAN_Customize[num].SetSmartBallColor(0, MouseIn: false);
				}
				else if (MainData.sFanMode.Contains("Silent"))
				{
					num = (int)(sender as View_SamrtFAN_Silent).Tag;
					_View_SamrtFAN_Silent[num].SetSmartBallColor(0, MouseIn: false);
				}
				else
				{
					num = (int)(sender as View_SamrtFAN).Tag;
					_View_SamrtFAN[num].SetSmartBallColor(0, MouseIn: false);
				}
				if (FocusIndex > -1)
				{
					CalculBallPoint();
					if (FanModeIndex == 4)
					{
						ResetButton[0] = CompareFanData(0, 3, 4);
						bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[1] = CompareFanData(3, 4, 4);
						bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[2] = CompareFanData(4, 5, 4);
						bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
					}
				}
				FocusIndex = -1;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Polls the device and moves each plot's live marker and the advanced page's speed texts.
		/// Replies are semicolon-separated text with at least 15 fields: 0 to 3 temperatures, speed
		/// and duty pairs for five fans at 4 to 13, then field 14. It touches WPF elements
		/// directly, so it must run on the UI thread.
		/// </summary>
		public void ThreadUpdateUI(bool bRestart = false)
		{
			try
			{
				// Polling stops entirely while MainData.bUploading is set.
				if (MainData.bUploading)
				{
					return;
				}
				ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetMonitor);
				if (C_Registry.GetKeyIntValue("MB", "IsDebug") == 1)
				{
					DataCenter.Print("CMD_GetMonitor : " + ByteBuffer.Length);
				}
				// Short replies and replies with fewer than 15 fields are dropped without changing
				// any stored reading.
				if (ByteBuffer.Length <= 10)
				{
					return;
				}
				StrBuffer = Encoding.UTF8.GetString(ByteBuffer);
				string[] array = StrBuffer.Split(';');
				if (array.Length < 15)
				{
					return;
				}
				// Convert.ToInt16 throws on a non-numeric field; the catch logs it, and fields
				// parsed before it keep their new values.
				for (int i = 0; i < 4; i++)
				{
					Temperature[i] = Convert.ToInt16(array[i]);
				}
				// Fan j reads its speed from field 4 + 2j and its duty from the next field, so fan
				// 3 uses fields 10 and 11.
				for (int j = 0; j < 5; j++)
				{
					CurFanMonitor[j].Speed = Convert.ToInt16(array[4 + j * 2]);
					CurFanMonitor[j].Duty = Convert.ToByte(array[4 + (j * 2 + 1)]);
				}
				CurTemp = Convert.ToInt16(array[14]);
				// View 0 follows CurFanMonitor[ClickIndex], view 1 entry 3 and view 2 entry 4. A
				// speed of 0 shows "0" and places the marker with zero duty and speed, whatever
				// duty was reported.
				if (CurFanMonitor[ClickIndex].Speed == 0f)
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_radiator_fanspeed.Text = "0";
					if (!bUnLoad)
					{
						// bRestart selects SetRealBallStartPoint, which SetMode requests after a
						// mode change; otherwise SetRealBallPoint is used. The view kind follows
						// FanModeIndex: 4 is Customize, 1 Silent, and anything else the plain
						// view.
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, 0, 0);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, 0, 0);
							}
							else
							{
								_View_SamrtFAN[0].SetRealBallStartPoint(100, 0, 0);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[0].SetRealBallPoint(100, 0, 0);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[0].SetRealBallPoint(100, 0, 0);
						}
						else
						{
							_View_SamrtFAN[0].SetRealBallPoint(100, 0, 0);
						}
					}
				}
				else
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_radiator_fanspeed.Text = CurFanMonitor[ClickIndex].Speed.ToString();
					if (!bUnLoad)
					{
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
							}
							else
							{
								_View_SamrtFAN[0].SetRealBallStartPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
						}
						else
						{
							_View_SamrtFAN[0].SetRealBallPoint(100, CurFanMonitor[ClickIndex].Duty, CurFanMonitor[ClickIndex].Speed);
						}
					}
				}
				if (CurFanMonitor[3].Speed == 0f)
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_pump_fanspeed.Text = "0";
					if (!bUnLoad)
					{
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, 0, 0);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, 0, 0);
							}
							else
							{
								_View_SamrtFAN[1].SetRealBallStartPoint(100, 0, 0);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[1].SetRealBallPoint(100, 0, 0);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[1].SetRealBallPoint(100, 0, 0);
						}
						else
						{
							_View_SamrtFAN[1].SetRealBallPoint(100, 0, 0);
						}
					}
				}
				else
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_pump_fanspeed.Text = CurFanMonitor[3].Speed.ToString();
					if (!bUnLoad)
					{
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
							}
							else
							{
								_View_SamrtFAN[1].SetRealBallStartPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
						}
						else
						{
							_View_SamrtFAN[1].SetRealBallPoint(100, CurFanMonitor[3].Duty, CurFanMonitor[3].Speed);
						}
					}
				}
				if (CurFanMonitor[4].Speed == 0f)
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_waterblock_fanspeed.Text = "0";
					if (!bUnLoad)
					{
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, 0, 0);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, 0, 0);
							}
							else
							{
								_View_SamrtFAN[2].SetRealBallStartPoint(100, 0, 0);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[2].SetRealBallPoint(100, 0, 0);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[2].SetRealBallPoint(100, 0, 0);
						}
						else
						{
							_View_SamrtFAN[2].SetRealBallPoint(100, 0, 0);
						}
					}
				}
				else
				{
					DataCenter._CoolingWizard_Corequid.uc_CW_Advanced.run_waterblock_fanspeed.Text = CurFanMonitor[4].Speed.ToString();
					if (!bUnLoad)
					{
						if (bRestart)
						{
							if (FanModeIndex == 4)
							{
								_View_SamrtFAN_Customize[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
							}
							else if (FanModeIndex == 1)
							{
								_View_SamrtFAN_Silent[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
							}
							else
							{
								_View_SamrtFAN[2].SetRealBallStartPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
							}
						}
						else if (FanModeIndex == 4)
						{
							_View_SamrtFAN_Customize[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
						}
						else if (FanModeIndex == 1)
						{
							_View_SamrtFAN_Silent[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
						}
						else
						{
							_View_SamrtFAN[2].SetRealBallPoint(100, CurFanMonitor[4].Duty, CurFanMonitor[4].Speed);
						}
					}
				}
				InvalidateVisual();
			}
			catch (Exception ex)
			{
				DataCenter.Print("ThreadUpdateUI Error : " + ex.Message);
			}
		}

		/// <summary>
		/// Applies MainData.sFanMode to the page: sets FanModeIndex and CurrentMode, mirrors the
		/// choice on the host's radios, swaps views and balls, rebuilds hit boxes and places the
		/// live markers. No command is sent to the device here.
		/// </summary>
		public void SetMode()
		{
			try
			{
				DataCenter.Print($"iDevice : {MainData.iDevice}");
				DataCenter.Print($"iCurIndex : {DataCenter.iCurIndex}");
				DataCenter.Print($"FanModeIndex : {FanModeIndex}");
				// Does nothing until a device is present and DataCenter.iCurIndex and FanModeIndex
				// are non-negative.
				if (MainData.iDevice <= 0 || DataCenter.iCurIndex <= -1 || FanModeIndex <= -1)
				{
					return;
				}
				// bLockFanModeButton is set only while the host's radios are being checked.
				MainData.bLockFanModeButton = true;
				string sFanMode = MainData.sFanMode;
				// A name matching no case leaves FanModeIndex as it was.
				switch (sFanMode)
				{
				case "Balance":
					bt_Reset1.Visibility = Visibility.Collapsed;
					bt_Reset2.Visibility = Visibility.Collapsed;
					bt_Reset3.Visibility = Visibility.Collapsed;
					FanModeIndex = 0;
					Button_FanDefault.Visibility = Visibility.Collapsed;
					Button_FanSave.Visibility = Visibility.Collapsed;
					DataCenter._CoolingWizard_Corequid.RadioButton_Balance_S.IsChecked = true;
					break;
				case "Silent":
					bt_Reset1.Visibility = Visibility.Collapsed;
					bt_Reset2.Visibility = Visibility.Collapsed;
					bt_Reset3.Visibility = Visibility.Collapsed;
					FanModeIndex = 1;
					Button_FanDefault.Visibility = Visibility.Collapsed;
					Button_FanSave.Visibility = Visibility.Collapsed;
					DataCenter._CoolingWizard_Corequid.RadioButton_Silent_S.IsChecked = true;
					break;
				case "GameMode":
					bt_Reset1.Visibility = Visibility.Collapsed;
					bt_Reset2.Visibility = Visibility.Collapsed;
					bt_Reset3.Visibility = Visibility.Collapsed;
					FanModeIndex = 2;
					Button_FanDefault.Visibility = Visibility.Collapsed;
					Button_FanSave.Visibility = Visibility.Collapsed;
					DataCenter._CoolingWizard_Corequid.RadioButton_GameMode_S.IsChecked = true;
					break;
				// Customize shows the default and save buttons and restores the reset buttons from
				// the stored flags; they are recomputed below.
				case "Customize":
					bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
					bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
					bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
					FanModeIndex = 4;
					Button_FanDefault.Visibility = Visibility.Visible;
					Button_FanSave.Visibility = Visibility.Visible;
					DataCenter._CoolingWizard_Corequid.RadioButton_Customize_S.IsChecked = true;
					break;
				}
				MainData.bLockFanModeButton = false;
				MainData.CurrentMode = FanModeIndex;
				if (MainData.sFanMode.Contains("Customize"))
				{
					Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
					Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
					Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource;
					Canvas_FanSettingLine.Visibility = Visibility.Visible;
					tb_CustomizeFan.Visibility = Visibility.Visible;
					tb_FanWarning.Visibility = Visibility.Visible;
					for (int i = 0; i < 3; i++)
					{
						switch (i)
						{
						case 0:
							CurFanIndex = 0;
							break;
						case 1:
							CurFanIndex = 3;
							break;
						case 2:
							CurFanIndex = 4;
							break;
						}
						for (int j = 0; j < 4; j++)
						{
							_View_SamrtFAN_Customize[i].SetSmartBall(j + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, j, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, j, 1]);
						}
						_View_SamrtFAN[i].Visibility = Visibility.Collapsed;
						_View_SamrtFAN_Silent[i].Visibility = Visibility.Collapsed;
						_View_SamrtFAN_Customize[i].Visibility = Visibility.Visible;
						ResetButton[0] = CompareFanData(0, 3, 4);
						bt_Reset1.Visibility = (ResetButton[0] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[1] = CompareFanData(3, 4, 4);
						bt_Reset2.Visibility = (ResetButton[1] ? Visibility.Visible : Visibility.Collapsed);
						ResetButton[2] = CompareFanData(4, 5, 4);
						bt_Reset3.Visibility = (ResetButton[2] ? Visibility.Visible : Visibility.Collapsed);
					}
				}
				else
				{
					// Outside Customize, the first plot follows monitor entry 0.
					ClickIndex = 0;
					CurFanIndex = 0;
					Image_Smart_Radiator.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
					Image_Smart_Pump.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
					Image_Smart_CPU.Source = TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
					Canvas_FanSettingLine.Visibility = Visibility.Collapsed;
					tb_CustomizeFan.Visibility = Visibility.Collapsed;
					tb_FanWarning.Visibility = Visibility.Collapsed;
					for (int k = 0; k < 3; k++)
					{
						switch (k)
						{
						case 0:
							CurFanIndex = 0;
							break;
						case 1:
							CurFanIndex = 3;
							break;
						case 2:
							CurFanIndex = 4;
							break;
						}
						if (FanModeIndex == 1)
						{
							for (int l = 0; l < 5; l++)
							{
								_View_SamrtFAN_Silent[k].SetSmartBall(l + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, l, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, l, 1]);
							}
							_View_SamrtFAN[k].Visibility = Visibility.Collapsed;
							_View_SamrtFAN_Silent[k].Visibility = Visibility.Visible;
						}
						else
						{
							for (int m = 0; m < 4; m++)
							{
								_View_SamrtFAN[k].SetSmartBall(m + 1, DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, m, 0], DataCenter.FanDatas_Common[FanModeIndex, CurFanIndex, m, 1]);
							}
							_View_SamrtFAN[k].Visibility = Visibility.Visible;
							_View_SamrtFAN_Silent[k].Visibility = Visibility.Collapsed;
						}
						_View_SamrtFAN_Customize[k].Visibility = Visibility.Collapsed;
					}
				}
				// CalculBallPoint covers all five rows itself and does not read CurFanIndex, so
				// each pass gives the same boxes; CurFanIndex is left at 4.
				for (int n = 0; n < 5; n++)
				{
					CurFanIndex = n;
					CalculBallPoint();
				}
				// Markers are placed at once, with bRestart, on the views of the new mode.
				ThreadUpdateUI(bRestart: true);
			}
			catch (Exception ex)
			{
				DataCenter.Print("SetMode : " + ex.Message);
			}
		}

		/// <summary>
		/// Restores one view's Customize defaults and hides its button: bt_Reset1 copies rows 0 to
		/// 2 while redrawing row 0, bt_Reset2 row 3 and bt_Reset3 row 4. FanModeIndex is forced to
		/// 4 so the hit boxes rebuilt at the end are the Customize ones.
		/// </summary>
		private void Cb_Reset_Click(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			FanModeIndex = 4;
			switch (button.Name)
			{
			case "bt_Reset1":
			{
				CopyFanData(0, 3);
				for (int j = 0; j < 4; j++)
				{
					_View_SamrtFAN_Customize[0].SetSmartBall(j + 1, DataCenter.FanDatas_Common[4, 0, j, 0], DataCenter.FanDatas_Common[4, 0, j, 1]);
				}
				bt_Reset1.Visibility = Visibility.Collapsed;
				ResetButton[0] = false;
				break;
			}
			case "bt_Reset2":
			{
				CopyFanData(3, 4);
				for (int l = 0; l < 4; l++)
				{
					_View_SamrtFAN_Customize[1].SetSmartBall(l + 1, DataCenter.FanDatas_Common[4, 3, l, 0], DataCenter.FanDatas_Common[4, 3, l, 1]);
				}
				bt_Reset2.Visibility = Visibility.Collapsed;
				ResetButton[1] = false;
				break;
			}
			case "bt_Reset3":
			{
				CopyFanData(4, 5);
				for (int i = 0; i < 4; i++)
				{
					_View_SamrtFAN_Customize[2].SetSmartBall(i + 1, DataCenter.FanDatas_Common[4, 4, i, 0], DataCenter.FanDatas_Common[4, 4, i, 1]);
				}
				bt_Reset3.Visibility = Visibility.Collapsed;
				ResetButton[2] = false;
				break;
			}
			}
			CalculBallPoint();
		}

		/// <summary>
		/// Checks the radio for imode, which through rdbMode_Checked updates sFanMode and may call
		/// SetMode; with bset, it then stores the mode name and sends its command. Checked fires
		/// only when a radio becomes checked, so an already selected mode leaves sFanMode
		/// untouched. imode 3 or any other value checks nothing.
		/// </summary>
		public void ApplyFanMode(int imode, bool bset = true)
		{
			switch (imode)
			{
			case 0:
				rdbBalance.IsChecked = true;
				break;
			case 1:
				rdbSilent.IsChecked = true;
				break;
			case 2:
				rdbGameMode.IsChecked = true;
				break;
			case 4:
				rdbCustomize.IsChecked = true;
				break;
			}
			if (!bset)
			{
				return;
			}
			MainData.SetRegKey_Fan("Mode", MainData.sFanMode);
			string sFanMode = MainData.sFanMode;
			if (!(sFanMode == "Balance"))
			{
				if (!(sFanMode == "Silent"))
				{
					if (sFanMode == "GameMode")
					{
						C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
						return;
					}
					// SmartMode is reached only when sFanMode holds that name, which no radio on
					// this page sets.
					if (sFanMode == "SmartMode")
					{
						C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSmartMode);
						return;
					}
					if (!(sFanMode == "Customize"))
					{
						return;
					}
					// The Customize command keeps its first two bytes and gets the one-byte
					// JSON_Bytes array appended. It is resized in place in MainData, so later
					// sends, such as FanApply's, use this length.
					JSON_Bytes = new byte[1];
					Array.Resize(ref MainData.CMD_SetCustomize, 2 + JSON_Bytes.Length);
					Array.Copy(JSON_Bytes, 0, MainData.CMD_SetCustomize, 2, JSON_Bytes.Length);
					ByteBuffer = C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
				}
				else
				{
					C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
				}
			}
			else
			{
				C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
			}
		}

		/// <summary>
		/// Restores all five Customize rows from the defaults (mode 4's 70 bytes), checks the
		/// Customize radio and redraws the three Customize views. The reset flags are cleared
		/// because every row now equals the defaults.
		/// </summary>
		public void Button_FanDefault_Click(object sender, RoutedEventArgs e)
		{
			CopyFanData(0, 5);
			rdbCustomize.IsChecked = true;
			Image_Smart_Radiator.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_radiator") as ImageSource;
			Image_Smart_Pump.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart_pump") as ImageSource;
			Image_Smart_CPU.Source = TryFindResource("Coreliquid_s_PNG_fan_bg_smart") as ImageSource;
			Canvas_FanSettingLine.Visibility = Visibility.Visible;
			tb_CustomizeFan.Visibility = Visibility.Visible;
			tb_FanWarning.Visibility = Visibility.Visible;
			bt_Reset1.Visibility = Visibility.Collapsed;
			bt_Reset2.Visibility = Visibility.Collapsed;
			bt_Reset3.Visibility = Visibility.Collapsed;
			for (int i = 0; i < 3; i++)
			{
				ResetButton[i] = false;
				CurFanIndex = ListIndex[i];
			}
			for (int j = 0; j < 3; j++)
			{
				switch (j)
				{
				case 0:
					CurFanIndex = 0;
					break;
				case 1:
					CurFanIndex = 3;
					break;
				case 2:
					CurFanIndex = 4;
					break;
				}
				for (int k = 0; k < 4; k++)
				{
					_View_SamrtFAN_Customize[j].SetSmartBall(k + 1, DataCenter.FanDatas_Common[4, CurFanIndex, k, 0], DataCenter.FanDatas_Common[4, CurFanIndex, k, 1]);
				}
			}
		}

		/// <summary>
		/// Saves through EX_ProfileData.Save(3), then reports the saved state to the host as
		/// "name;1" or "name;0" from CheckProfile(true).
		/// </summary>
		private void Button_FanSave_Click(object sender, RoutedEventArgs e)
		{
			EX_ProfileData.Save(3);
			DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", $"{DataCenter.ComponentName};{(EX_ProfileData.CheckProfile(true) ? 1 : 0)}");
		}

		/// <summary>
		/// Keeps Customize: the handler is detached while rdbCustomize is re-checked, so SetMode
		/// does not run, and attached again afterwards.
		/// </summary>
		private void btn_Cancel(object sender, RoutedEventArgs e)
		{
			Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
			MainData.sFanMode = "Customize";
			rdbCustomize.Checked -= rdbMode_Checked;
			rdbCustomize.IsChecked = true;
			rdbCustomize.Checked += rdbMode_Checked;
		}

		/// <summary>
		/// Drops unsaved changes with EX_ProfileData.RestoreProfile, then finishes what raised the
		/// popup: it closes the page when iNotSaveStatus is 0, and otherwise calls SetMode with the
		/// mode name RdMode_Click already stored.
		/// </summary>
		private void btn_Discard(object sender, RoutedEventArgs e)
		{
			Grid_PopNotSaveMessage.Visibility = Visibility.Collapsed;
			EX_ProfileData.RestoreProfile();
			if (iNotSaveStatus == 0)
			{
				DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Children.Clear();
				DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Visibility = Visibility.Collapsed;
				DataCenter._CoolingWizard_Corequid.Canvas_Main.Visibility = Visibility.Visible;
				DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
			}
			else
			{
				SetMode();
			}
		}

		/// <summary>
		/// Sends the command for FanModeIndex (mode 3 sends none), stores the mode name, then
		/// reports an action made of a fixed prefix and sFanMode. The Customize command goes out as
		/// ApplyFanMode last sized it.
		/// </summary>
		public void FanApply()
		{
			switch (FanModeIndex)
			{
			case 0:
				C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetBalance);
				break;
			case 1:
				C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetSilent);
				break;
			case 2:
				C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetGameMode);
				break;
			case 4:
				C_Client.SendData(DataCenter.ComponentID, MainData.CMD_SetCustomize);
				break;
			}
			MainData.SetRegKey_Fan("Mode", MainData.sFanMode);
			C_Client.SendActionData("Coreliquid_" + MainData.sFanMode);
		}
	}
}

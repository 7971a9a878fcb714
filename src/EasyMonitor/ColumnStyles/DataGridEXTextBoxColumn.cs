/*
 * Shows a bound integer column in a chosen base (Base 0 keeps it as plain text), masks rows whose
 * flag column named by ColumnNameVisible is false, and checks typed numbers against a range. Edit
 * asks the Access event whether writing is allowed, fills the editor through ValueToString and
 * sets _bEditing. Commit then parses the text, gets the range from MinMaxData or from
 * MinValue/MaxValue, and hands decimal text to the base class. Paint and UpdateUI format through
 * the same ValueToString, so the cell and the editor show the same text. The bound list must be a
 * DataView.
 */
namespace EasyMonitor.ColumnStyles
{
 using System;
 using System.Drawing;
 using System.Diagnostics;
 using System.Windows.Forms;
 using System.ComponentModel;
 using System.Data;
 using System.Threading;

 internal class DataGridEXTextBoxColumn : DataGridTextBoxColumn
 {
  #region Constructor
  public DataGridEXTextBoxColumn()
  {
  }
  #endregion

  #region Zugriffsrechte
  /// <summary>
  /// The values are bit flags: 3 (read plus write) is also valid, and Edit only tests the write
  /// bit.
  /// </summary>
  internal enum eAccess : byte
  {
   ACCESS_NONE  = 0,
   ACCESS_READ  = 1,
   ACCESS_WRITE = 2
  }
  #endregion

  #region Klassen für EventData
  internal class EventDataBase :  EventArgs
  {
   // Constructor
   public EventDataBase(CurrencyManager cm, int nRow)
   {
    _cm = cm;
    _nRow = nRow;
   }

   // Properties
   public CurrencyManager CM
   {
    get {return _cm;}
   }
   public int Row
   {
    get {return _nRow;}
   }

   // Member
   private CurrencyManager _cm;
   private int   _nRow;
  }

  internal class MinMaxEventData : EventDataBase
  {
   public MinMaxEventData(CurrencyManager cm, int nRow) : base(cm, nRow) {}
   public long Min { get { return min; } set { min = value; } }
   public long Max { get { return max; } set { max = value; } }
   private long min;
   private long max;
  }

  internal class NumEventData : EventDataBase
  {
   public NumEventData(CurrencyManager cm, int nRow) : base(cm, nRow) {}
   public int Num
   {
    get {return _nNum;}
    set {_nNum = value;}
   }
   private int _nNum;
  }
  #endregion

  #region Ereignisse

  /// <summary>
  /// Once a handler is attached, MinValue/MaxValue are ignored, so a handler that leaves Min and
  /// Max unset lets only 0 pass.
  /// </summary>
  public event EventHandler<MinMaxEventData> MinMaxData; // im Fehlerfall wird auch hier ein Event ausgelöst !
  /// <summary>
  /// The handler's Num replaces Length as the padding width for that row.
  /// </summary>
  public event EventHandler<NumEventData>    LengthData;
  /// <summary>
  /// The handler sets Num to an eAccess value; with no handler, every visible row can be edited.
  /// </summary>
  public event EventHandler<NumEventData>    Access;
  #endregion

  #region protected
  /// <summary>
  /// The cast requires the grid's list to be a DataView.
  /// </summary>
  protected bool RowVisible(CurrencyManager source, int rowNum)
  {
   DataView dv = (DataView)source.List;
   DataRow  dr = dv[rowNum].Row;
   return RowVisible(dr);
  }
  #endregion

  #region protected
  /// <summary>
  /// An empty ColumnNameVisible makes every row visible, and so does a missing column or a value
  /// that is not a bool, such as DBNull.
  /// </summary>
  protected bool RowVisible(DataRow dr)
  {
   if(_strVisColumn.Length > 0)
   {
    try
    {
     bool b = (bool)dr[_strVisColumn];
     return b;
    }
    catch(ArgumentException) {}
    catch(InvalidCastException) {}
   }
   return true;
  }
  #endregion

  #region protected Edit
  protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
  {
   // Masked rows never open the editor.
   if(!RowVisible(source, rowNum))
        return;

   if(Access != null)
   {
    NumEventData ed = new NumEventData(source, rowNum);
    Access(this, ed);
    Debug.Assert((ed.Num == (int)eAccess.ACCESS_NONE) ||
                 (ed.Num == (int)eAccess.ACCESS_READ) ||
                 (ed.Num == (int)eAccess.ACCESS_WRITE) ||
                 (ed.Num == ((int)eAccess.ACCESS_READ + (int)eAccess.ACCESS_WRITE)));
    eAccess ea = (eAccess)ed.Num;
    // For example, Num 1 gives 1 & 2 = 0, so the cell stays read-only, while Num 3 gives 2 and
    // editing goes on.
    if((ea & eAccess.ACCESS_WRITE) == 0) // nur lesender Zugriff
        return;
   }

   base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
   // Replaces the base class text with the formatted form, e.g. 255 with Base 16 and Length 4
   // becomes "00ffh".
   TextBox.Text = ValueToString(GetColumnValueAtRow(source, rowNum), source, rowNum);
   // Makes Commit parse only text that was opened through this Edit.
   _bEditing = true;
  }
  #endregion

  #region protected Commit
  protected override bool Commit(CurrencyManager dataSource, int rowNum)
  {
   if(Base != 0 && _bEditing)  // not string
   {
    string str = TextBox.Text;
    long num = 0;
    bool bErr = false;

    try
    {
     // In base 16 a trailing "h" marks hex ("1Ah" gives 26); without it the text is read as
     // decimal, so "26" also gives 26.
     if(Base == 16)
     {
      if(str.EndsWith("h"))
      {
       str = str.TrimEnd('h');
       num = Convert.ToInt64(str, 16);
      }
      else
      {
       num = Convert.ToInt64(str, 10);
      }
     }
     else
     {
      // Convert only takes bases 2, 8, 10 and 16; any other base throws and is treated as an input
      // error.
      num = Convert.ToInt64 (str, Base);
     }
    }
    catch(Exception)
    {
      // Malformed, empty or overflowing text all end up here.
      bErr = true;
    }

    MinMaxEventData med = new MinMaxEventData(dataSource, rowNum);
    if(MinMaxData != null)
    {
     MinMaxData(this, med);
    }
    else
    {
     med.Min = _nMinVal;
     med.Max = _nMaxVal;
    }

    if(!bErr)
    {
     // Both bounds are inclusive.
     if(num < med.Min  ||  num > med.Max)
     {
      bErr = true;
     }
    }

    if (!bErr)
    {
        // Converts to decimal text so the base class stores the value as a decimal number; the
        // text is only rewritten when it is not that decimal text already.
        if (!TextBox.Text.Equals(num.ToString(Thread.CurrentThread.CurrentUICulture))) 
        {
            TextBox.Text = num.ToString(Thread.CurrentThread.CurrentUICulture);
        }
    }
    else  // Fehler
    {
      // Shows the range in the column's own base, but without the "h" suffix; a base that Convert
      // does not take shows it in decimal.
      int nBase = (Base == 2 || Base == 8 || Base == 16) ? Base : 10;
      string smin = Convert.ToString(med.Min, nBase);
      string smax = Convert.ToString(med.Max, nBase);
      MessageBox.Show("Bitte geben Sie eine Zahl von " + smin +
        " bis " + smax + " ein.",  
        "Eingabefehler",  
        MessageBoxButtons.OK,  
        MessageBoxIcon.Warning); 
      // Restores the raw stored value, so the base.Commit below writes back the old value.
      TextBox.Text = GetColumnValueAtRow(dataSource, rowNum).ToString ();
    }
   }
   
   // Cleared before base.Commit, so a later Commit with no Edit in between skips the parsing.
   _bEditing = false;
   return base.Commit(dataSource, rowNum);
  }
  #endregion

  #region public Base
  /// <summary>
  /// 0 means text; other values are the radix used for parsing and display.
  /// </summary>
  [Category("Behavior")]
  public int Base
  {
   get {return _nBase;}
   set {_nBase = value;}
  }
  #endregion

  #region protected Paint
  // Liegt die Zeile außerhalb der DataView oder ist der Wert
  // negativ, wird nur der Hintergrund der Zelle gezeichnet.
  protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
  {
   DataView dv = (DataView)source.List;
   // Rows at or beyond the view's count get only the background.
   if(rowNum >= dv.Count)
   {
    g.FillRectangle(backBrush, bounds);
    return;
   }
   DataRow dr  = dv[rowNum].Row;

   long nvalue  = 0;
   object ov = GetColumnValueAtRow(source, rowNum);
   // Only a number is tested for a negative value; text (Base 0) and DBNull are painted as they
   // are.
   if(Base != 0 && !Convert.IsDBNull(ov))
    nvalue = Convert.ToInt64(ov, Thread.CurrentThread.CurrentUICulture);
   string  cOut = ValueToString(ov, source, rowNum);

   if(nvalue < 0)
   {
    g.FillRectangle(backBrush, bounds);
    return;
   }

   // A column error takes precedence (yellow); otherwise a modified row whose value in this column
   // differs from the original is painted coral.
   if(dr.GetColumnError(MappingName).Length > 0)
   {
    backBrush = Brushes.Yellow;
   }
   else if(dr.RowState == DataRowState.Modified  && 
           dr.HasVersion(DataRowVersion.Current) && 
           dr.HasVersion(DataRowVersion.Original))
   {
    if(!dr[MappingName, DataRowVersion.Current].Equals(dr[MappingName, DataRowVersion.Original]))
     backBrush = Brushes.Coral;
   }
   PaintText(g, bounds, cOut, backBrush, foreBrush, alignToRight);
  }
  #endregion

  #region public MinValue
  [Category("Behavior")]
  public long MinValue
  {
   get {return _nMinVal;}
   set {_nMinVal = value;}
  }
  #endregion

  #region public MaxValue
  [Category("Behavior")]
  public long MaxValue
  {
   get {return _nMaxVal;}
   set {_nMaxVal = value;}
  }
  #endregion

  #region public Length
  [Category("Behavior")]
  public int Length
  {
   get {return _nLength;}
   set {_nLength = value;}
  }
  #endregion

  #region public string ColumnNameVisible
  [Category("Behavior")]
  public string ColumnNameVisible
  {
   get { return _strVisColumn;}
   set  { _strVisColumn = value;}
  }
  #endregion

  #region protected UpdateUI
  //  provides control over the user interface when a DataGrid control scrolls.
  //  instant text is the text that was typed in so far when the edit occurred -- it may be empty.
  protected override void UpdateUI(CurrencyManager source, int rowNum, string instantText)
  {
   base.UpdateUI(source, rowNum, instantText);
   // Refreshes the editor only while it is shown, so the text keeps the column's base format.
   if(TextBox.Visible)
   {
    TextBox.Text = ValueToString(GetColumnValueAtRow(source, rowNum), source, rowNum);
   }
  }
  #endregion

  #region public string ValueToString
  /// <summary>
  /// A masked row gives twice Length asterisks (Length 3 gives "******"). Null or DBNull gives ""
  /// with no padding. Numbers are zero-padded (Base 2, Length 4, value 5 gives "0101"). A value
  /// that cannot be converted falls back to ToString padded with spaces.
  /// </summary>
  public string ValueToString(object o, CurrencyManager source, int rowNum)
  {
   string temp;
   if(!RowVisible(source, rowNum))
   {
    temp = "".PadLeft(_nLength * 2, '*');
    return temp;
   }

   long l;
   int nLen = _nLength;

   if(LengthData != null)
   {
    NumEventData ed = new NumEventData(source, rowNum);
    LengthData(this, ed);
    // An unset Num is 0, which turns padding off.
    nLen = ed.Num;
   }

   string st = "";
   if(o != null  &&  o != DBNull.Value)
   {
    if(Base != 0)
    {
     try
     {
      l = Convert.ToInt64(o, Thread.CurrentThread.CurrentUICulture);
      st = Convert.ToString(l, Base);
      st = st.PadLeft(nLen, '0');
      if (Base == 16)
       st += 'h';
     }
     catch
     {
      st = o.ToString();
      st =  st.PadLeft(nLen, ' ');
     }
    }
    else
    {
     st = o.ToString(); 
     st =  st.PadLeft(nLen, ' ');
    } 
   }
   return(st);
  }
  #endregion

  #region private vars
  private int   _nBase;
  private long  _nMinVal;
  private long  _nMaxVal;
  private int   _nLength;
  private bool  _bEditing;
  /// <summary>
  /// Starts empty rather than null, so RowVisible's Length check works before the property is set.
  /// </summary>
  private string _strVisColumn = string.Empty;
  #endregion
 }
}

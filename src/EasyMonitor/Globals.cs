/*
 * Loads semicolon-separated CSV files into a typed data set: a manufacturer list, and one
 * parameter file per manufacturer whose first line names the manufacturer number. FillDataSet
 * clears the set, fills the manufacturers, then passes every Parameter*.csv file through ReadCSV
 * and FillParamsTable, collecting error texts instead of stopping. Numbers may be decimal or, with
 * a trailing 'h', hexadecimal.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;

namespace EasyMonitor
{
	internal static class Globals
	{
		public const byte PARAM_ACCESS_READ		= 0x1;
		public const byte PARAM_ACCESS_WRITE	= 0x2;
		
		private static DataGridViewCellStyle	_styleModCell;

		/// <summary>
		/// The style is created on first use and the same instance is returned every time, so a
		/// change to it affects every cell that uses it.
		/// </summary>
		public static DataGridViewCellStyle CellStyleMod {
			get {
				if(_styleModCell==null) {
					_styleModCell = new DataGridViewCellStyle();
					_styleModCell.BackColor = System.Drawing.Color.Coral;
				}
				return (_styleModCell);
			}
		}
		
		/// <summary>
		/// Returns one string array per non-empty line, split on ';' with trailing empty fields
		/// dropped but inner ones kept; "a;;b;;" gives {"a","","b"}, and a line of only ";;" is
		/// skipped entirely.
		/// </summary>
		public static ArrayList ReadCSV( string strFile ) {
			ArrayList	alLines = null;
			using(StreamReader sr = new StreamReader(strFile, Encoding.Default)) {
				alLines = new ArrayList( 15 );
				char[]		delimiter = {';'};
				string	strLine;
				while((strLine=sr.ReadLine())!= null) {
					string[]	astrVals = strLine.Split( delimiter );
					int nLen = astrVals.Length;
					for(; nLen>0; nLen--) {
						// strip off empty values from the line
						if( astrVals[nLen-1].Length != 0) {
							break;
						}
					}
					if(nLen>0) {
						// shorten array if needed
						if(nLen < astrVals.Length) {
							string[]	strNew = new string[nLen];
							Array.Copy(astrVals,strNew, nLen);
							astrVals = strNew;
						}
						alLines.Add( astrVals );
					}
				}
			}
			return alLines;
		}
		
		/// <summary>
		/// opens the registry key for our application
		/// </summary>
		/// <param name="strSubKey">our specific subkey, may be "" for the base key</param>
		/// <returns>the requested registry key, usually for writing</returns>
		public static RegistryKey GetRegKey( string strSubKey ) {
			
			string	strKey = @"Software\easyMonitor";
			
			if(strSubKey.Length>0) {
				 strKey += @"\" + strSubKey;
			}
			RegistryKey	reg = Registry.CurrentUser.CreateSubKey( strKey );
			return reg;
		}
		
		/// <summary>
		/// Rows with manufacturer 0 or fewer than two columns are ignored, and any read or
		/// conversion error ends the fill silently, keeping the rows added so far.
		/// </summary>
		private static void FillManuTable( string strPath, SMIData.ManufacturersDataTable m ) {
			try {
			// fill manufacters table
			ArrayList alHersteller = ReadCSV( System.IO.Path.Combine( strPath, "Hersteller.csv" ) );

			byte nManu;
			foreach(string[] cols in alHersteller) {
					if(cols.Length>=2) {
						nManu	= Convert.ToByte(cols[0], Thread.CurrentThread.CurrentUICulture);
						if( nManu != 0 ) { // "normale" Hersteller
						m.AddManufacturersRow( nManu, cols[1] );
					}
					}
				}
			} catch{
				
			}
		}
		
		/// <summary>
		/// "1Fh" parses as hex 31 and "31" as decimal 31; TrimEnd removes every trailing 'h'. An
		/// empty string raises FormatException like other bad input.
		/// </summary>
		public static uint ConvertHexDezUInt32( string strNum ) {
			if(strNum.Length==0)
				throw new System.FormatException();
			if(strNum[strNum.Length-1] == 'h') 
				return Convert.ToUInt32(strNum.TrimEnd('h'),16);
			return Convert.ToUInt32(strNum,10);
		}

		public static long ConvertHexDezInt64( string strNum ) {
			if(strNum.Length==0)
				throw new System.FormatException();
			if(strNum[strNum.Length-1] == 'h') 
				return Convert.ToInt64(strNum.TrimEnd('h'),16);
			return Convert.ToInt64(strNum,10);
		}
		
		public static string FillParamsTable(	string strPath, SMIData.ParamsDataTable p, out byte nManu ) {
			nManu = 0;
			try {
				ArrayList alLines = ReadCSV(strPath);
				
				return FillParamsTable( alLines, p, out nManu );
			} catch(Exception ex) {
				return ex.Message;
			}
		}


		/// <summary>
		/// Replaces all rows of the file's manufacturer with the lines after the first. Returns
		/// null on success, or an error text when the first line is not a single number from 1 to
		/// 15.
		/// </summary>
		public static string FillParamsTable(	ArrayList al, SMIData.ParamsDataTable p, out byte nManu ) {
			nManu = 0;
			
			// first value needs to be the manufacturer
			string strMissingValues = "Zeile 1 der Datei muss den Hersteller enthalten (1-15))";
			if(((string[])al[0]).Length != 1)
				return strMissingValues;
				
			try {	
				nManu = Convert.ToByte(Globals.ConvertHexDezUInt32( ((string[])al[0])[0]));
			} catch(FormatException) {
				return strMissingValues;
			} catch(OverflowException) {
				return strMissingValues;
			}

			if(nManu < 1 || nManu > 15) return strMissingValues;
			
			// remove everything from our manufacturer
			DataRow[] params_rows = p.Select("Manu=" + nManu);
			foreach(DataRow row in params_rows) {
				p.Rows.Remove( row );
			}
			
			// Columns are 0 parameter, 1 text, 2 part, 3 device, 4 type, then the optional value,
			// refresh flag and access bits. Lines with fewer than five columns are skipped, and an
			// error drops only that line. The stored line number is line+1, its one-based position
			// in the file.
			for(int line=1; line<al.Count; line++) {
				string[] cols = ((string[])al[line]);
				if(cols.Length>=5) {
					try {
						uint nParam=0;
						uint nPart = 1;
						uint nDevice = 0;
						uint nType = 0;
						long lValue = -1;
						bool bRefresh = true;
						
						byte bAccess = Globals.PARAM_ACCESS_READ | Globals.PARAM_ACCESS_WRITE;
						
						nParam = ConvertHexDezUInt32( cols[0] );
						
						// now get the part number
						nPart  = Convert.ToUInt32( cols[2], Thread.CurrentThread.CurrentUICulture );
						// convert 3 to 4, programming is exactly the same
						if( nPart == 3 ) 	nPart = 4;
						
						nDevice = ConvertHexDezUInt32( cols[3] );
						nType   = ConvertHexDezUInt32( cols[4] );
						
						try {
							if(cols.Length>=7) {
								bRefresh = (Convert.ToByte(cols[6], Thread.CurrentThread.CurrentUICulture) != 0);
							}
						} catch(FormatException) {
						}
						try {
							if(cols.Length>=8) {
								bAccess = Convert.ToByte(cols[7], Thread.CurrentThread.CurrentUICulture);
							}
						} catch(FormatException) {
						}
						
						SMIData.ParamsRow pr;
						pr = p.AddParamsRow( 	nManu, nParam, 
						                      	cols[1],
						                      	(byte)nPart, nDevice, nType,
						                    	lValue, bRefresh, bAccess, line+1 );
						
						if(cols.Length>=6) {
							if(cols[5].TrimEnd('h').Length>0) {
								try {
									lValue = Globals.ConvertHexDezInt64(cols[5]);
									// For writable parameters the new row is committed first, so
									// setting the value marks it modified against the original -1;
									// read-only rows stay in the added state.
									if((bAccess & Globals.PARAM_ACCESS_WRITE)!=0) {
										pr.AcceptChanges();
									}
									pr.Wert = lValue;
								} catch(FormatException) {
								}
							}
						}
					} catch( Exception ) {
					}
				}
			}
			return null;
		}
		
		public static string FillDataSet( string strPath, SMIData ds, out string[] saParamFiles ) {
			ds.Clear();
			FillManuTable( strPath, ds.Manufacturers );
			
			string[] csvFiles = null;
			try {
				csvFiles = Directory.GetFiles( Path.GetFullPath(strPath), "Parameter*.csv");
			} catch(DirectoryNotFoundException) {
				csvFiles = new string[0];
			} catch(System.Security.SecurityException) {
				csvFiles = new string[0];
			}

			// Indexed by manufacturer number 1 to 15; entry 0 and the entries for manufacturers
			// without a loaded file stay null.
			saParamFiles = new string[16];
			string	strResult = "";
			foreach(string strFile in csvFiles) {
				byte nManu = 0;
				string s = FillParamsTable( strFile, ds.Params, out nManu );
				if(s == null)
					saParamFiles[nManu] = strFile;
				else {
					strResult += System.Environment.NewLine + strFile + "\t" + System.Environment.NewLine + s;
				}
			}
			// Accepting all changes leaves every loaded row unchanged, so only later edits are
			// reported as changes.
			ds.AcceptChanges();
			if(strResult.Length==0)
				strResult = null;
			
			return strResult;
		}
	}
}

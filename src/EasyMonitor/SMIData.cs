/*
 * Gathers three typed tables in one DataSet: manufacturers, drive parameters and slave addresses.
 * Each table class adds its columns in its constructor and overrides GetRowType and
 * NewRowFromBuilder, so that Rows.Add creates the matching typed row, which the Add…Row methods
 * then cast. The accessors on the DataSet find each table by the name passed to its base
 * constructor. The row properties find values by column name, so these names must stay the same as
 * the ones in the Columns.Add calls.
 */
using System;
using System.Data;

namespace EasyMonitor
{
	/// <summary>
	/// Manufacturers, the parameters of their drives (from CSV/Parameter*.csv) and the slave
	/// addresses found on the bus.
	/// </summary>
	internal class SMIData : DataSet
	{
		public SMIData()
		{
			// The accessors below look tables up by name; if a table were not added here,
			// Tables[...] would give null and the accessor would return null.
			Tables.Add(new ManufacturersDataTable());
			Tables.Add(new ParamsDataTable());
			Tables.Add(new AddrDataTable());
		}

		public ManufacturersDataTable Manufacturers {
			get { return (ManufacturersDataTable)Tables["Manufacturers"]; }
		}

		public ParamsDataTable Params {
			get { return (ParamsDataTable)Tables["Params"]; }
		}

		public AddrDataTable Addr {
			get { return (AddrDataTable)Tables["Addr"]; }
		}

		#region Manufacturers
		public class ManufacturersDataTable : DataTable
		{
			public ManufacturersDataTable() : base("Manufacturers")
			{
				Columns.Add("Manu", typeof(byte));
				Columns.Add("Name", typeof(string));
			}

			public ManufacturersRow AddManufacturersRow(byte manu, string name)
			{
				// Values are taken in column order (Manu, then Name) and converted to each
				// column's type. The cast succeeds because NewRowFromBuilder makes every new row a
				// ManufacturersRow.
				return (ManufacturersRow)Rows.Add(manu, name);
			}

			protected override Type GetRowType()
			{
				return typeof(ManufacturersRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ManufacturersRow(builder);
			}
		}

		public class ManufacturersRow : DataRow
		{
			internal ManufacturersRow(DataRowBuilder builder) : base(builder) {}
		}
		#endregion

		#region Params
		public class ParamsDataTable : DataTable
		{
			public ParamsDataTable() : base("Params")
			{
				Columns.Add("Manu", typeof(byte));
				Columns.Add("Adresse", typeof(uint));
				Columns.Add("Name", typeof(string));
				Columns.Add("Länge", typeof(byte));
				Columns.Add("MinWert", typeof(uint));
				Columns.Add("MaxWert", typeof(uint));
				Columns.Add("Wert", typeof(long));
				Columns.Add("Sichtbar", typeof(bool));
				Columns.Add("ReadWrite", typeof(byte));
				// the line of the parameter file
				Columns.Add("Zeile", typeof(int));
			}

			public DataColumn WertColumn {
				get { return Columns["Wert"]; }
			}

			public ParamsRow AddParamsRow(byte manu, uint adresse, string name, byte länge, uint minWert, uint maxWert,
			                              long wert, bool sichtbar, byte readWrite, int zeile)
			{
				// Arguments must follow the column order set in the constructor. Two values of
				// compatible types given in swapped order would be stored in each other's columns
				// without any error.
				return (ParamsRow)Rows.Add(manu, adresse, name, länge, minWert, maxWert, wert, sichtbar, readWrite, zeile);
			}

			protected override Type GetRowType()
			{
				return typeof(ParamsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ParamsRow(builder);
			}
		}

		public class ParamsRow : DataRow
		{
			internal ParamsRow(DataRowBuilder builder) : base(builder) {}

			public uint Adresse {
				// The getters cast directly, so reading a column that holds DBNull throws
				// InvalidCastException.
				get { return (uint)this["Adresse"]; }
			}

			public string Name {
				get { return (string)this["Name"]; }
			}

			public byte Länge {
				get { return (byte)this["Länge"]; }
			}

			public uint MinWert {
				get { return (uint)this["MinWert"]; }
			}

			public uint MaxWert {
				get { return (uint)this["MaxWert"]; }
			}

			public long Wert {
				get { return (long)this["Wert"]; }
				// Wert is the only column of a parameter row that can be changed through the typed
				// row.
				set { this["Wert"] = value; }
			}

			public bool Sichtbar {
				get { return (bool)this["Sichtbar"]; }
			}

			public byte ReadWrite {
				get { return (byte)this["ReadWrite"]; }
			}
		}
		#endregion

		#region Addr
		public class AddrDataTable : DataTable
		{
			public AddrDataTable() : base("Addr")
			{
				Columns.Add("ID", typeof(uint));
				Columns.Add("Slave", typeof(byte));
				Columns.Add("Manu", typeof(byte));
				Columns.Add("Type", typeof(byte));
				Columns.Add("Comment", typeof(string));
			}

			public AddrRow AddAddrRow(uint id, byte slave, byte manu, byte type, string comment)
			{
				// Values are stored in column order: ID, Slave, Manu, Type, Comment.
				return (AddrRow)Rows.Add(id, slave, manu, type, comment);
			}

			protected override Type GetRowType()
			{
				return typeof(AddrRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AddrRow(builder);
			}
		}

		public class AddrRow : DataRow
		{
			internal AddrRow(DataRowBuilder builder) : base(builder) {}

			public uint ID {
				get { return (uint)this["ID"]; }
			}

			public byte Slave {
				get { return (byte)this["Slave"]; }
			}

			public byte Manu {
				get { return (byte)this["Manu"]; }
			}

			public byte Type {
				get { return (byte)this["Type"]; }
			}

			public string Comment {
				// Unlike the other getters, 'as' returns null for a comment that was never set
				// (DBNull) instead of throwing.
				get { return this["Comment"] as string; }
				set { this["Comment"] = value; }
			}
		}
		#endregion
	}
}

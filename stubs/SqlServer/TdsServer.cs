// Stand-in for SQL Server, which cannot run on these machines. It listens on 127.0.0.1 and speaks
// just enough of TDS 7.4 for System.Data.SqlClient to log in, run CREATE TABLE and read a table's
// column and key metadata, as DBUtility.LoadSchema does. Tables live in memory and hold no rows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServer
{
	public sealed class TdsServer : IDisposable
	{
		const int PACKET_SIZE = 4096;
		const string SERVER_NAME = "SqlServer";
		// One name part, plain or in brackets with ']' doubled, and a name of one or more parts.
		const string PART = @"(?:\[(?:[^\]]|\]\])+\]|[\w@#$]+)";
		const string NAME = PART + @"(?:\s*\.\s*" + PART + ")*";
		const RegexOptions OPTIONS = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		sealed class Column
		{
			public string Name;
			public byte[] TypeInfo;
			public bool Nullable;
			public bool Key;
		}

		sealed class Table
		{
			public string[] Name;
			public List<Column> Columns = new List<Column>();
		}

		TcpListener mListener = null;
		Dictionary<string, Table> mTables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
		List<TcpClient> mClients = new List<TcpClient>();

		public TdsServer()
		{
			mListener = new TcpListener(IPAddress.Loopback, 0);
			mListener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public int Port
		{
			get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
		}

		public void Dispose()
		{
			mListener.Stop();
			lock (mClients)
				foreach (var client in mClients)
					client.Close();
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					var client = mListener.AcceptTcpClient();
					lock (mClients)
						mClients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		void Serve(TcpClient pClient)
		{
			try
			{
				using (pClient)
				{
					var stream = pClient.GetStream();
					byte type = 0;
					byte[] message;
					while ((message = ReadMessage(stream, ref type)) != null)
					{
						var reply = new MemoryStream();
						var writer = new BinaryWriter(reply);
						try
						{
							Answer(type, message, writer);
						}
						catch (Exception e)
						{
							reply.SetLength(0);
							WriteError(writer, 50000, e.Message);
						}
						Send(stream, reply.ToArray());
					}
				}
			}
			catch (Exception)
			{
				// The client went away or the server was disposed: nothing is left to answer.
			}
		}

		/// <summary>
		/// Joins the packets of one client message; null when the client has closed.
		/// </summary>
		static byte[] ReadMessage(Stream pStream, ref byte pType)
		{
			var message = new MemoryStream();
			var header = new byte[8];
			do
			{
				if (pStream.ReadAtLeast(header, header.Length, false) < header.Length)
					return null;
				pType = header[0];
				var body = new byte[((header[2] << 8) | header[3]) - header.Length];
				pStream.ReadExactly(body);
				message.Write(body);
			}
			while ((header[1] & 0x01) == 0);
			return message.ToArray();
		}

		static void Send(Stream pStream, byte[] pReply)
		{
			byte packetId = 1;
			int offset = 0;
			do
			{
				int length = Math.Min(PACKET_SIZE - 8, pReply.Length - offset);
				bool last = offset + length == pReply.Length;
				int total = length + 8;
				pStream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)(total >> 8), (byte)total, 0, 51, packetId++, 0 });
				pStream.Write(pReply, offset, length);
				offset += length;
			}
			while (offset < pReply.Length);
			pStream.Flush();
		}

		void Answer(byte pType, byte[] pMessage, BinaryWriter pReply)
		{
			switch (pType)
			{
				case 0x12:
					// PRELOGIN: version 16.0, encryption not supported.
					pReply.Write(new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x10, 0, 0, 0, 0, 0, 0x02 });
					break;
				case 0x10:
					// LOGIN7: any login is accepted.
					WriteToken(pReply, 0xAD, w =>
					{
						w.Write((byte)0x01);
						w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
						WriteByteText(w, SERVER_NAME);
						w.Write(new byte[] { 0x10, 0, 0, 0 });
					});
					WriteToken(pReply, 0xE3, w =>
					{
						w.Write((byte)0x01);
						WriteByteText(w, "master");
						w.Write((byte)0);
					});
					WriteDone(pReply, 0);
					break;
				case 0x01:
					// SQL batch: a headers block whose first 4 bytes give its length, then the text.
					int headers = BitConverter.ToInt32(pMessage, 0);
					RunBatch(Encoding.Unicode.GetString(pMessage, headers, pMessage.Length - headers), pReply);
					break;
				case 0x06:
					// Attention: acknowledged.
					WriteDone(pReply, 0x20);
					break;
				default:
					throw new NotSupportedException("Message type " + pType + " is not supported.");
			}
		}

		void RunBatch(string pSql, BinaryWriter pReply)
		{
			var create = Regex.Match(pSql, @"^\s*CREATE\s+TABLE\s+(" + NAME + @")\s*\((.*)\)\s*;?\s*$", OPTIONS);
			var select = Regex.Match(pSql, @"\bSELECT\b.*?\bFROM\s+(" + NAME + ")", OPTIONS);
			if (create.Success)
				CreateTable(create.Groups[1].Value, create.Groups[2].Value);
			else if (select.Success)
			{
				Describe(select.Groups[1].Value, pSql.Contains("SET NO_BROWSETABLE ON"), pReply);
				return;
			}
			WriteDone(pReply, 0);
		}

		void CreateTable(string pName, string pColumns)
		{
			var table = new Table { Name = SplitName(pName) };
			var keys = new List<string>();
			// Commas inside parentheses, as in decimal(10,2), do not separate columns.
			foreach (var definition in Regex.Split(pColumns, @",(?![^(]*\))"))
			{
				// A table-level key, [CONSTRAINT name] PRIMARY KEY (a, b), names its columns.
				var key = Regex.Match(definition, @"^\s*(?:CONSTRAINT\s+" + PART + @"\s+)?PRIMARY\s+KEY\s*\((.*)\)\s*$", OPTIONS);
				if (key.Success)
				{
					keys.AddRange(key.Groups[1].Value.Split(',').Select(part => Unbracket(Regex.Match(part, PART).Value)));
					continue;
				}
				var match = Regex.Match(definition, @"^\s*(" + PART + @")\s+(\w+)(?:\s*\(\s*(\d+|max)\s*(?:,\s*(\d+)\s*)?\))?(.*)$", OPTIONS);
				if (!match.Success)
					throw new FormatException("Incorrect column definition '" + definition.Trim() + "'.");
				var rest = match.Groups[5].Value;
				var column = new Column
				{
					Name = Unbracket(match.Groups[1].Value),
					TypeInfo = TypeInfo(match.Groups[2].Value, match.Groups[3].Value, match.Groups[4].Value),
					Nullable = !Regex.IsMatch(rest, @"\bNOT\s+NULL\b", OPTIONS),
				};
				if (Regex.IsMatch(rest, @"\bPRIMARY\s+KEY\b", OPTIONS))
					keys.Add(column.Name);
				table.Columns.Add(column);
			}
			// As on a real server, the columns of a key are not null.
			foreach (var name in keys)
			{
				var column = table.Columns.First(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
				column.Key = true;
				column.Nullable = false;
			}
			lock (mTables)
				mTables[Key(table.Name)] = table;
		}

		static byte[] TypeInfo(string pType, string pLength, string pScale)
		{
			// The length of a sized type; (max) is sent as 0xFFFF, and no length is 1.
			int length = pLength.Length == 0 ? 1 : pLength.Equals("max", StringComparison.OrdinalIgnoreCase) ? 0xFFFF : int.Parse(pLength);
			bool max = length == 0xFFFF;
			string type = pType.ToLowerInvariant();
			switch (type)
			{
				case "tinyint":
					return new byte[] { 0x26, 1 };
				case "smallint":
					return new byte[] { 0x26, 2 };
				case "int":
					return new byte[] { 0x26, 4 };
				case "bigint":
					return new byte[] { 0x26, 8 };
				case "bit":
					return new byte[] { 0x68, 1 };
				case "real":
					return new byte[] { 0x6D, 4 };
				case "float":
					return new byte[] { 0x6D, 8 };
				case "money":
					return new byte[] { 0x6E, 8 };
				case "date":
					return new byte[] { 0x28 };
				case "datetime":
					return new byte[] { 0x6F, 8 };
				case "datetime2":
					return new byte[] { 0x2A, (byte)(pLength.Length == 0 ? 7 : length) };
				case "uniqueidentifier":
					return new byte[] { 0x24, 16 };
				case "decimal":
				case "numeric":
					// Precision and scale as given, (18,0) when not; the size in bytes follows the precision.
					int precision = pLength.Length == 0 ? 18 : int.Parse(pLength);
					int size = precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17;
					return new byte[] { (byte)(type == "decimal" ? 0x6A : 0x6C), (byte)size, (byte)precision, (byte)(pScale.Length == 0 ? 0 : int.Parse(pScale)) };
				case "varchar":
					return Sized(0xA7, length, true);
				case "char" when !max:
					return Sized(0xAF, length, true);
				case "nvarchar":
					return Sized(0xE7, max ? length : length * 2, true);
				case "nchar" when !max:
					return Sized(0xEF, length * 2, true);
				case "varbinary":
					return Sized(0xA5, length, false);
			}
			throw new NotSupportedException("Column type " + pType + " is not supported.");
		}

		/// <summary>
		/// A sized type's info: its length in bytes, then, for text, the collation LCID 0x0409, sort id 52.
		/// </summary>
		static byte[] Sized(byte pType, int pBytes, bool pText)
		{
			var info = new byte[] { pType, (byte)pBytes, (byte)(pBytes >> 8), 0x09, 0x04, 0xD0, 0x00, 0x34 };
			return pText ? info : info.Take(3).ToArray();
		}

		/// <summary>
		/// Answers a SELECT with the table's column metadata and no rows; with browse mode on, also
		/// with the table name and which columns form the key.
		/// </summary>
		void Describe(string pName, bool pBrowse, BinaryWriter pReply)
		{
			var name = SplitName(pName);
			Table table;
			lock (mTables)
				mTables.TryGetValue(Key(name), out table);
			if (table == null)
			{
				WriteError(pReply, 208, "Invalid object name '" + string.Join(".", name) + "'.");
				return;
			}

			pReply.Write((byte)0x81);
			pReply.Write((ushort)table.Columns.Count);
			foreach (var column in table.Columns)
			{
				pReply.Write(0);
				pReply.Write((ushort)(column.Nullable ? 0x0009 : 0x0008));
				pReply.Write(column.TypeInfo);
				WriteByteText(pReply, column.Name);
			}
			if (pBrowse)
			{
				WriteToken(pReply, 0xA4, w =>
				{
					w.Write((byte)2);
					foreach (var part in table.Name.Skip(table.Name.Length - 2))
					{
						w.Write((ushort)part.Length);
						w.Write(Encoding.Unicode.GetBytes(part));
					}
				});
				WriteToken(pReply, 0xA5, w =>
				{
					for (int i = 0; i < table.Columns.Count; i++)
						w.Write(new byte[] { (byte)(i + 1), 1, (byte)(table.Columns[i].Key ? 0x08 : 0) });
				});
			}
			WriteDone(pReply, 0);
		}

		/// <summary>
		/// A name's parts without brackets; a name of one part is in the dbo schema.
		/// </summary>
		static string[] SplitName(string pName)
		{
			var parts = Regex.Matches(pName, PART).Select(m => Unbracket(m.Value)).ToList();
			if (parts.Count == 1)
				parts.Insert(0, "dbo");
			return parts.ToArray();
		}

		static string Key(string[] pName)
		{
			return pName[pName.Length - 2] + "." + pName[pName.Length - 1];
		}

		static string Unbracket(string pPart)
		{
			return pPart.StartsWith("[") ? pPart.Substring(1, pPart.Length - 2).Replace("]]", "]") : pPart;
		}

		static void WriteToken(BinaryWriter pReply, byte pToken, Action<BinaryWriter> pBody)
		{
			var body = new MemoryStream();
			pBody(new BinaryWriter(body));
			pReply.Write(pToken);
			pReply.Write((ushort)body.Length);
			pReply.Write(body.ToArray());
		}

		static void WriteByteText(BinaryWriter pWriter, string pText)
		{
			pWriter.Write((byte)pText.Length);
			pWriter.Write(Encoding.Unicode.GetBytes(pText));
		}

		static void WriteDone(BinaryWriter pReply, ushort pStatus)
		{
			pReply.Write((byte)0xFD);
			pReply.Write(pStatus);
			pReply.Write((ushort)0);
			pReply.Write(0L);
		}

		static void WriteError(BinaryWriter pReply, int pNumber, string pMessage)
		{
			WriteToken(pReply, 0xAA, w =>
			{
				w.Write(pNumber);
				w.Write((byte)1);
				w.Write((byte)16);
				w.Write((ushort)pMessage.Length);
				w.Write(Encoding.Unicode.GetBytes(pMessage));
				WriteByteText(w, SERVER_NAME);
				w.Write((byte)0);
				w.Write(1);
			});
			WriteDone(pReply, 0x02);
		}
	}
}

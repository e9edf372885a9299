/*
 * Reads a firm's current-account records, including tax, contact and three sets of bank account
 * and IBAN details, from an Oracle database into a DataTable. All state is shared through the
 * loVelmera object: the already-open connection gcConn, branch and sub-branch settings, filter
 * flags, the data adapter and the gcErrormessage text that callers read after each call. The
 * method checks the process architecture and the connection first. It then builds an optional
 * sub-branch SQL fragment, assembles the query and fills the table. Every failure path returns
 * null with gcErrormessage set, and exceptions are also written to the error log together with the
 * SQL text.
 */
using System;
using System.Data;
using System.Diagnostics;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using System.Runtime.Versioning;
using System.Security.Cryptography;
namespace AldeRia
{
	public partial class ldclasslibrary : BLL.BllDisposable
	{
		public System.Data.DataTable getClientbankdetails(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, Velmera.ldclasslibrary loVelmera)
		{
			string lcSql = String.Empty;

			try
			{
                // A 32-bit process on a 64-bit OS is rejected before any query runs, and the
                // shared connection is closed so it is not left open.
                if (Environment.Is64BitOperatingSystem == true)
				{
                    if (Environment.Is64BitProcess == false)
					{
						loVelmera.gcErrormessage = "64 bit architecture not supported in 32 Bit Addon !";
						if (loVelmera.gcConn.State == ConnectionState.Open)
						{
							loVelmera.gcConn.Close();
						}
						return null;
					}
				}

				// The caller must open gcConn before calling, because this method never opens it.
				if ((loVelmera.gcConn.State != ConnectionState.Open))
				{
					loVelmera.gcErrormessage = "Connection Status Not Open !";
					return null;
				}

				var loDatatable = new DataTable();

				string lcSubbranchfilter = string.Empty;

				//Sub Branch Control
				if ((((loVelmera.gcBranchid.Substring(0, 1) == "S"))))
				{
					if ((((loVelmera.gcBranchid != "S-ALLBRANCH"))))
					{
						if ((((loVelmera.gnSubho == 1))))
						{
							int lnIndex = 0;
							lcSubbranchfilter = " AND (A.SUBHO IN (";
							// Items are joined with commas until a blank entry follows, and then
							// the list is closed with "))". For example, {"A","B",""} yields " AND
							// (A.SUBHO IN ( 'A', 'B'))".
							for (lnIndex = 0; lnIndex <= loVelmera.gaSubbranchho.Length - 1; lnIndex++)
							{
								lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchho[lnIndex] + "'";
								if ((((lnIndex + 1) <= loVelmera.gaSubbranchho.Length - 1)))
								{
									if ((((loVelmera.gaSubbranchho[lnIndex + 1].Trim() != string.Empty))))
									{
										lcSubbranchfilter += ",";
									}
									else
									{
										lcSubbranchfilter += "))";
										break;
									}
								}
							}
							// A second SUBHO list, taken from gaSubbranchcode, is appended when
							// any of the eight filter flags is 1.
							if ((((loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1))))
							{
								lnIndex = 0;
								lcSubbranchfilter += " AND (A.SUBHO IN (";
								for (lnIndex = 0; lnIndex <= loVelmera.gaSubbranchcode.Length - 1; lnIndex++)
								{
									// Every branch appends the code once, except the cross-dealer
									// branch, which appends it twice. gnRelationshipfilter has no
									// branch of its own and falls through to the else.
									if ((((loVelmera.gnFamilyfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnSubFamilyfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnDealerfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnCurDealerfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnCrossdealerfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "','" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnTeamleaderfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else if ((((loVelmera.gnIntroducerfilter == 1))))
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									else
									{
										lcSubbranchfilter = lcSubbranchfilter + " '" + loVelmera.gaSubbranchcode[lnIndex] + "'";
									}
									if ((((lnIndex + 1) <= loVelmera.gaSubbranchcode.Length - 1)))
									{
										if ((((loVelmera.gaSubbranchcode[lnIndex + 1].Trim() != string.Empty))))
										{
											lcSubbranchfilter += ",";
										}
										else
										{
											lcSubbranchfilter += "))";
											break;
										}
									}
								}
							}
						}
						else
						{
							// Without gnSubho, the filter narrows to the single current branch
							// code.
							lcSubbranchfilter = " AND A.SUBHO = '" + loVelmera.gcBranchcode + "'";
						}
					}
				}
				// The query is built only for a selection of 1 or -1.
				if ((((Math.Abs(tnAngleselection) == 1))))
				{

					// An empty main filter is rejected here, because the query needs it after the
					// firm condition.
					if ((((tcMainstring == string.Empty))))
					{
						loVelmera.gcErrormessage = "Ana Cari Bilgileri Getirilemedi. (getClientbankdetails)!";
						if ((((loVelmera.gcConn.State == ConnectionState.Open))))
						{
							loVelmera.gcConn.Close();
						}
						return null;
					}
					// The bank account numbers are wrapped in CASE so that a null account number
					// comes back as 0 instead of DBNull.
					lcSql = "select a.cari_sira_no, a.cari_cins || to_char(a.cari_kod) as Hesap_Kodu";
					lcSql += " , Cari_ack as Hesap_Adi";
					lcSql += " , Cari_vdaire_adi as Vergi_Dairesi";
					lcSql += " , Cari_vdaire_no as Vergi_Numarasi";
					lcSql += " , Cari_ulke_kod as Ulke_Kodu";
					lcSql += " , Ulke_adi as Ulke_Adi";
					lcSql += " , Cari_sehir as Sehir";
					lcSql += " , Cari_ilce as Ilce";
					lcSql += " , Cari_adres_no as Adres_No";
					lcSql += " , Cari_wwwadr as Web_Adresi";
					lcSql += " , Cari_EMAIL as ePosta_Adresi";
					lcSql += " , Cari_per_adi as Yetkili_Kisi";
					lcSql += " , Cari_per_soyadi as Yetkili_Soyadi";
					lcSql += " , Cari_telefonu1 as Telefon_1";
					lcSql += " , Cari_telefonu2 as Telefon_2";
					lcSql += " , Cari_fax_numarasi as Faks_Numarasi";
					lcSql += " , Cari_aciklama as Aciklama";
					lcSql += " , 0 as Diger";
					lcSql += " , Cari_VNO_Efatura_bada as E_Fatura_Ft_Adresi";
					lcSql += " , Cari_banka_tanitim1 as BankaVarsayilan_Tanim1";
					lcSql += " , case When Cari_banka_hesap_no1 is Null Then 0 Else Cari_banka_hesap_no1 End As BankaVarsayilan_HesapNumarasi1";
					lcSql += " , Cari_banka_Iban1 as BankaVarsayilan_IbanNo1";
					lcSql += " , Cari_banka_tanitim2 as BankaVarsayilan_Tanim2";
					lcSql += " , case When Cari_banka_hesap_no2 is Null Then 0 Else Cari_banka_hesap_no2 End As BankaVarsayilan_HesapNumarasi2";
					lcSql += " , Cari_banka_Iban2 as BankaVarsayilan_IbanNo2";
					lcSql += " , Cari_banka_tanitim3 as BankaVarsayilan_Tanim3";
					lcSql += " , case When Cari_banka_hesap_no3 is Null Then 0 Else Cari_banka_hesap_no3 End As BankaVarsayilan_HesapNumarasi3";
					lcSql += " , Cari_banka_Iban3 as BankaVarsayilan_IbanNo3";
					// tcMainstring is concatenated directly after the firm-number condition, so it
					// must start with its own connective such as " AND".
					lcSql = lcSql + " from CARI a LEFT OUTER JOIN TBLULKELER S ON a.Cari_ulke_kod = S.ULKE_KODU where a.FIRMA_NO = '" + loVelmera.gcFirmnumber + "'" + tcMainstring;
					lcSql = lcSql + " " + lcSubbranchfilter;
					lcSql += " and 1=1";
					lcSql += " order by a.cari_kod";
				}

				// The adapter is stored on loVelmera, so it replaces any adapter left there by an
				// earlier call.
				loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
				loVelmera.moDataadapter.Fill(loDatatable);
				// An empty result is an error only when the selection is not 1. For -1 the table
				// is disposed and null is returned, while for 1 an empty table is returned.
				if ((((loDatatable.Rows.Count == 0 && tnAngleselection != 1))))
				{
					loVelmera.gcErrormessage = "Ana Cari Bilgileri Getirilemedi. (getClientbankdetails)!";
					loDatatable?.Dispose();
					loDatatable = null;
					return null;
				}
				// On success gcErrormessage carries the row count rather than an error.
				loVelmera.gcErrormessage = "Row Count : " + loDatatable.Rows.Count.ToString();
				// The connection is closed only for selection 1. For -1 it stays open for the
				// caller's next steps.
				if ((((tnAngleselection == 1))))
				{
					if ((((loVelmera.gcConn.State == ConnectionState.Open))))
					{
						loVelmera.gcConn.Close();
					}
				}
				return loDatatable;
			}
			catch (Exception ex)
			{
				// The stack trace is searched for a "Linecode" marker, and the number after "code
				// :" is reported as the last line code. It stays 0 when the marker is absent or
				// starts at index 0.
				var lnLinecode = default(int);
				if ((((Regex.IsMatch(ex.StackTrace, "Linecode")))))
				{
					if ((((Regex.Match(ex.StackTrace, "Linecode").Index > 0))))
					{
						lnLinecode = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("code :", 0) + 6));
					}
				}
				loVelmera.gcErrormessage = $"Message : {ex.Message}{Environment.NewLine}Function Name : {MethodBase.GetCurrentMethod().Name} Last Line Code No : {lnLinecode}";
				if ((((loVelmera.gcConn.State == ConnectionState.Open))))
				{
					loVelmera.gcConn.Close();
				}
				// The log entry includes the failing SQL text, so the exact query built from the
				// filters can be inspected.
				loVelmera.WriteToErrorLog("Inventory getClientbankdetails", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
				return null;
			}
		}
    }
}

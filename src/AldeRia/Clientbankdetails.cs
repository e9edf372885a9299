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
			string strmesql = String.Empty;

			try
			{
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

				if ((loVelmera.gcConn.State != ConnectionState.Open))
				{
					loVelmera.gcErrormessage = "Connection Status Not Open !";
					return null;
				}

				var loDatatable = new DataTable();

				string strsubbranches = string.Empty;

				//Sub Branch Control
				if ((((loVelmera.gcBranchid.Substring(0, 1) == "S"))))
				{
					if ((((loVelmera.gcBranchid != "S-ALLBRANCH"))))
					{
						if ((((loVelmera.gnSubho == 1))))
						{
							int loSubho = 0;
							strsubbranches = " AND (A.SUBHO IN (";
							for (loSubho = 0; loSubho <= loVelmera.gaSubbranchho.Length - 1; loSubho++)
							{
								strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchho[loSubho] + "'";
								if ((((loSubho + 1) <= loVelmera.gaSubbranchho.Length - 1)))
								{
									if ((((loVelmera.gaSubbranchho[loSubho + 1].Trim() != string.Empty))))
									{
										strsubbranches += ",";
									}
									else
									{
										strsubbranches += "))";
										break;
									}
								}
							}
							if ((((loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1))))
							{
								loSubho = 0;
								strsubbranches += " AND (A.SUBHO IN (";
								for (loSubho = 0; loSubho <= loVelmera.gaSubbranchcode.Length - 1; loSubho++)
								{
									if ((((loVelmera.gnFamilyfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnSubFamilyfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnDealerfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnCurDealerfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnCrossdealerfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "','" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnTeamleaderfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else if ((((loVelmera.gnIntroducerfilter == 1))))
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									else
									{
										strsubbranches = strsubbranches + " '" + loVelmera.gaSubbranchcode[loSubho] + "'";
									}
									if ((((loSubho + 1) <= loVelmera.gaSubbranchcode.Length - 1)))
									{
										if ((((loVelmera.gaSubbranchcode[loSubho + 1].Trim() != string.Empty))))
										{
											strsubbranches += ",";
										}
										else
										{
											strsubbranches += "))";
											break;
										}
									}
								}
							}
						}
						else
						{
							strsubbranches = " AND A.SUBHO = '" + loVelmera.gcBranchcode + "'";
						}
					}
				}
				if ((((Math.Abs(tnAngleselection) == 1))))
				{

					if ((((tcMainstring == string.Empty))))
					{
						loVelmera.gcErrormessage = "Ana Cari Bilgileri Getirilemedi. (getClientbankdetails)!";
						if ((((loVelmera.gcConn.State == ConnectionState.Open))))
						{
							loVelmera.gcConn.Close();
						}
						return null;
					}
					strmesql = "select a.cari_sira_no, a.cari_cins || to_char(a.cari_kod) as Hesap_Kodu";
					strmesql += " , Cari_ack as Hesap_Adi";
					strmesql += " , Cari_vdaire_adi as Vergi_Dairesi";
					strmesql += " , Cari_vdaire_no as Vergi_Numarasi";
					strmesql += " , Cari_ulke_kod as Ulke_Kodu";
					strmesql += " , Ulke_adi as Ulke_Adi";
					strmesql += " , Cari_sehir as Sehir";
					strmesql += " , Cari_ilce as Ilce";
					strmesql += " , Cari_adres_no as Adres_No";
					strmesql += " , Cari_wwwadr as Web_Adresi";
					strmesql += " , Cari_EMAIL as ePosta_Adresi";
					strmesql += " , Cari_per_adi as Yetkili_Kisi";
					strmesql += " , Cari_per_soyadi as Yetkili_Soyadi";
					strmesql += " , Cari_telefonu1 as Telefon_1";
					strmesql += " , Cari_telefonu2 as Telefon_2";
					strmesql += " , Cari_fax_numarasi as Faks_Numarasi";
					strmesql += " , Cari_aciklama as Aciklama";
					strmesql += " , 0 as Diger";
					strmesql += " , Cari_VNO_Efatura_bada as E_Fatura_Ft_Adresi";
					strmesql += " , Cari_banka_tanitim1 as BankaVarsayilan_Tanim1";
					strmesql += " , case When Cari_banka_hesap_no1 is Null Then 0 Else Cari_banka_hesap_no1 End As BankaVarsayilan_HesapNumarasi1";
					strmesql += " , Cari_banka_Iban1 as BankaVarsayilan_IbanNo1";
					strmesql += " , Cari_banka_tanitim2 as BankaVarsayilan_Tanim2";
					strmesql += " , case When Cari_banka_hesap_no2 is Null Then 0 Else Cari_banka_hesap_no2 End As BankaVarsayilan_HesapNumarasi2";
					strmesql += " , Cari_banka_Iban2 as BankaVarsayilan_IbanNo2";
					strmesql += " , Cari_banka_tanitim3 as BankaVarsayilan_Tanim3";
					strmesql += " , case When Cari_banka_hesap_no3 is Null Then 0 Else Cari_banka_hesap_no3 End As BankaVarsayilan_HesapNumarasi3";
					strmesql += " , Cari_banka_Iban3 as BankaVarsayilan_IbanNo3";
					strmesql = strmesql + " from CARI a LEFT OUTER JOIN TBLULKELER S ON a.Cari_ulke_kod = S.ULKE_KODU where a.FIRMA_NO = '" + loVelmera.gcFirmnumber + "'" + tcMainstring;
					strmesql = strmesql + " " + strsubbranches;
					strmesql += " and 1=1";
					strmesql += " order by a.cari_kod";
				}

				loVelmera.moDataadapter = new OracleDataAdapter(strmesql, loVelmera.gcConn);
				var lnRowcount = loVelmera.moDataadapter.Fill(loDatatable);
				if ((((loDatatable.Rows.Count == 0 && tnAngleselection != 1))))
				{
					loVelmera.gcErrormessage = "Ana Cari Bilgileri Getirilemedi. (getClientbankdetails)!";
					loDatatable?.Dispose();
					loDatatable = null;
					return null;
				}
				loVelmera.gcErrormessage = "Row Count : " + loDatatable.Rows.Count.ToString();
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
				var lnLinecode = default(int);
				if ((((Regex.IsMatch(ex.StackTrace, "Linecode")))))
				{
					if ((((Conversion.Val(Regex.Match(ex.StackTrace, "Linecode").Index) > 0))))
					{
						lnLinecode = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("code :", 0) + 6));
					}
				}
				loVelmera.gcErrormessage = $"Message : {ex.Message}{Environment.NewLine}Function Name : {MethodBase.GetCurrentMethod().Name} Last Line Code No : {lnLinecode}";
				if ((((loVelmera.gcConn.State == ConnectionState.Open))))
				{
					loVelmera.gcConn.Close();
				}
				loVelmera.WriteToErrorLog("Inventory getClientbankdetails", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, strmesql);
				return null;
			}
		}
    }
}

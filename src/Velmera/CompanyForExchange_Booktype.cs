/*
 * Builds one Oracle SELECT over stock views, chosen by a numeric selector, and returns its rows in
 * a DataTable using the shared connection gcConn. The method first requires gcConn to be open and,
 * on a 64-bit OS, the process to be 64-bit. It then doubles single quotes in the exchange and
 * book-type codes, builds the SQL text in a switch on tnAngleselection, and runs it through a new
 * OracleDataAdapter stored in the field moDataadapter. Every exit path writes a status text to the
 * shared field gcErrormessage: a row count on success, a reason on failure. Failures return null
 * instead of throwing, and both the 64-bit rejection and the error path close gcConn, so the
 * caller must reopen it before the next call.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Diagnostics;
using System.Security.Cryptography;



using System.Net.Mail;


using Chilkat;


using Oracle.ManagedDataAccess.Client;


namespace Velmera
{
    public partial class ldclasslibrary
    {
        

        /// <summary>
        /// Returns the filled table, or null when the connection is not open, when a 32-bit process
        /// runs on a 64-bit OS, or when building or running the query throws. tcExchangecode and
        /// tcBooktypecode go inside quoted literals, mostly as LIKE patterns, so callers can pass %
        /// or _ wildcards. tcMainstring is spliced into the SQL unchanged, and the shape it must
        /// have depends on the selector: most cases append it after the last condition, while some
        /// place it after 'and' or 'LIKE'.
        /// </summary>
        public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode,
            string tcDbfalias, int tnIndexorder, int tnDatasessionid,
            string tcMainstring, int tnAngleselection)
        {
            // Created before the try so Fill can write into it; it reaches the caller only on
            // success.
            DataTable lodt = new DataTable();

            // Declared outside the try so the catch block can pass the failing SQL text to
            // WriteToErrorLog; it is still empty if the exception came before a case assigned it.
            string lcSql = String.Empty;

            try
            {
                #region "Connection Open Check"

                // The connection is opened and owned by the caller; nothing is closed here because
                // it is already not open.
                if (gcConn.State != System.Data.ConnectionState.Open)
                {
                    gcErrormessage = "Connection is not open.";

                    return null;
                }

                #endregion

                #region "64bit OS Check"

                // A 32-bit process on a 64-bit OS is rejected before any SQL is built; on a 32-bit
                // OS the whole check is skipped.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        gcErrormessage = "Please build this application for 64bit resource";
                        // gcConn passed the open check above, so this closes it; this path leaves
                        // the connection closed, unlike the not-open path.
                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        return null;
                    }
                }

                #endregion

                #region "Variables"

                // Only cases 1, 10 and 12 set this; the other cases name their view directly in
                // the SQL text.
                string lcsourcetable = string.Empty;

                // Doubling each single quote lets the value sit inside the '...' literals built
                // below: for example O'Neil becomes O''Neil, which Oracle reads back as O'Neil. A
                // null code is left null, and C# concatenation then treats it as an empty string.
                if (tcExchangecode != null)
                {
                    tcExchangecode = tcExchangecode.Replace("'", "''");
                }
                if (tcBooktypecode != null)
                {
                    tcBooktypecode = tcBooktypecode.Replace("'", "''");
                }

                #endregion

                // Each case assigns lcSql a complete statement. There is no default case, so a
                // selector other than 1 or 5 to 20 leaves lcSql empty, and that empty text is what
                // reaches the adapter.
                switch (tnAngleselection)
                {
                    case 1:
                        #region "Full Stock angle"

                        #region "Source table select"

                        // glOleclass flips which tnFullstkcode value selects vw_bkkey. With
                        // glOleclass true, -2 picks vw_bkkey and 1 picks vw_fullstk. With it
                        // false, 1 picks vw_bkkey and -2 picks vw_fullstk. Every other value gives
                        // vw_fullstk.
                        if (glOleclass)
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }

                        #endregion

                        #region "Title only"

                        // Stays empty unless the book type below matches, in which case it holds
                        // twelve extra columns followed by a constant.
                        string lcTitlecolumn = string.Empty;

                        // This is an exact comparison made after quote doubling, so only the plain
                        // codes G, R and A qualify; a pattern such as G% adds no extra columns.
                        if (tcBooktypecode == "G" || tcBooktypecode == "R" || tcBooktypecode == "A")
                        {
                            // The fragment starts with a comma because it is appended right after
                            // the title column of the detail query below.
                            lcTitlecolumn = "," + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".title_okey, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".alt_title, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".reserved_by, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".cust_code, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".branch_code, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".reserved_for, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".costprice, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".sellprice, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".done_by, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".done_date, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".ordfiscyr, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            lcTitlecolumn = lcTitlecolumn + "        " + lcsourcetable + ".ordseqno, ";
                            lcTitlecolumn = lcTitlecolumn + Environment.NewLine;
                            // The constant '0' ends the list, so the comma after ordseqno is
                            // followed by a value and no trailing comma is left before from.
                            lcTitlecolumn = lcTitlecolumn + "        '0' ";
                        }

                        #endregion

                        #region "Orders angle"

                        // Both codes must be exactly empty to take this branch; a null code is not
                        // equal to string.Empty, so it goes to the detail query instead.
                        if (tcExchangecode == string.Empty && tcBooktypecode == string.Empty)
                        {
                            lcSql = "";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "       select "; 
                            lcSql = lcSql + Environment.NewLine;
                            // In Oracle || joins strings, so each row yields one key. For example,
                            // exchange X1, book type O and unit EA give X1$O$EA, aliased
                            // exchange_angle.
                            lcSql = lcSql + "              vw_fullstk.exchange_code || '$' || vw_fullstk.book_type || '$' || vw_fullstk.uom_code exchange_angle ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "       from   vw_fullstk ";
                            lcSql = lcSql + Environment.NewLine;
                            // This branch always reads vw_fullstk, whatever lcsourcetable holds.
                            // tcMainstring follows the firm number with no space, so it must begin
                            // with its own space and operator, e.g. ' and x = 1'.
                            lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + tcMainstring;

                            // The book type is fixed to 'O' and added after the caller's clauses,
                            // so those clauses must end where another 'and' can follow.
                            lcSql = lcSql + Environment.NewLine +" and vw_fullstk.book_type ='O' " ;

                        }
                        else
                        {
                            lcSql = "";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "       select ";
                            lcSql = lcSql + Environment.NewLine;
                            // Either vw_bkkey or vw_fullstk can be the source here, so every
                            // column named in this query must exist in both views.
                            lcSql = lcSql + "              " + lcsourcetable + ".sell_code, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".splitno, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".sys_comp_code, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".exchange_code, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".book_type, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".stockcode, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".booksize, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".titlecode, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".author_code, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".publish_code, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".barcode, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".selltax_yn, ";
                            lcSql = lcSql + Environment.NewLine;
                            lcSql = lcSql + "              " + lcsourcetable + ".title";

                            // Empty unless the book type is G, R or A; in that case the twelve
                            // extra columns and the constant follow title.
                            lcSql = lcSql + lcTitlecolumn;

                            lcSql = lcSql + Environment.NewLine;
                            // The source view name goes on its own line after from.
                            lcSql = lcSql + "       from " + Environment.NewLine + lcsourcetable;
                            lcSql = lcSql + Environment.NewLine;
                            // Both codes are used as LIKE patterns, so % or _ in them widen the
                            // match; without wildcards LIKE behaves like equality.
                            lcSql = lcSql + "       where " + Environment.NewLine + " (" + lcsourcetable + ".sys_comp_code = " + gcFirmnumber + ") and (" + lcsourcetable + ".exchange_code like '" + tcExchangecode + "') and " + lcsourcetable + ".book_type like '" + tcBooktypecode + "'";

                            // Rows with calctype P are excluded only in this detail query. Rows
                            // whose calctype is null also fail <> and drop out. tcMainstring
                            // follows, so it must start with 'and' or another clause that can
                            // follow a condition.
                            lcSql = lcSql
                                + Environment.NewLine
                                + " and (" + lcsourcetable + ".calctype <> 'P')  " + tcMainstring;

                        }

                        #endregion

                        #endregion
                        break;
                    case 5:
                        #region "Full Stock angle"

                        // Returns cost, store and currency columns for each stock row that matches
                        // both code patterns, always from vw_fullstk.
                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.exchange_code, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.cost_all, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.book_type, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.publish_code, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.titlecode, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.store_code, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.booksize, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.currency_code ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk ";
                        lcSql = lcSql + Environment.NewLine;
                        // A space precedes tcMainstring here, so it can begin directly with 'and'.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "'  and  vw_fullstk.book_type like '" + tcBooktypecode + "' " + tcMainstring;


                        #endregion
                        break;
                    case 6:
                        #region "Order angle"
                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Builds the same exchange$booktype$uom key as the empty-code branch of
                        // case 1, but without that branch's fixed book type 'O'.
                        lcSql = lcSql + "       vw_fullstk.exchange_code || '$' || vw_fullstk.book_type || '$' || vw_fullstk.uom_code exchange_angle  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Only the firm number filters this selector; neither code nor
                        // tcMainstring is appended, so caller clauses have no effect on it.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber;

                        #endregion
                        break;

                    case 7:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Returns only stock codes for the matching exchange and book type
                        // patterns plus any caller clauses.
                        lcSql = lcSql + "       vw_fullstk.stockcode  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "'  and  vw_fullstk.book_type like '" + tcBooktypecode + "' " + tcMainstring;


                        #endregion
                        break;

                    case 8:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        // distinct returns each titlecode once, even when several matching rows
                        // share it.
                        lcSql = lcSql + "       select distinct ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.titlecode ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk ";
                        lcSql = lcSql + Environment.NewLine;
                        // tcMainstring is the right-hand operand of LIKE here, so it must be a
                        // complete pattern including its own quotes, such as 'AB%'; its quotes are
                        // not doubled by this method.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "'  and  vw_fullstk.book_type like '" + tcBooktypecode + "' and vw_fullstk.titlecode LIKE " + tcMainstring + " ";


                        #endregion
                        break;
                    case 9:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.libcode  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk  ";
                        lcSql = lcSql + Environment.NewLine;
                        // tcMainstring follows 'and' directly, so here it must be a full condition
                        // that does not itself start with 'and'; an empty value leaves the
                        // statement ending in 'and'.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "'  and  vw_fullstk.book_type like '" + tcBooktypecode + "' and  " + tcMainstring + " ";


                        #endregion
                        break;
                    case 10:
                        #region "Full Stock angle"

                        if (glOleclass)
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }

                        // Links vw_fullstk to tmp_tran by book type, destination exchange and
                        // firm, and fixes both codes with = rather than LIKE, so % in the codes is
                        // matched as a literal character.
                        string lcTmptranfilter = string.Empty;

                        // The code is compared against to_exchange, not exchange_code, so rows are
                        // selected by their destination exchange.
                        lcTmptranfilter = lcTmptranfilter + "and vw_fullstk.to_exchange = '" + tcExchangecode + "' ";
                        lcTmptranfilter = lcTmptranfilter + Environment.NewLine; 
                        lcTmptranfilter = lcTmptranfilter + "and vw_fullstk.book_type = '" + tcBooktypecode + "'  "; 
                        lcTmptranfilter = lcTmptranfilter + Environment.NewLine; 
                        lcTmptranfilter = lcTmptranfilter + "and vw_fullstk.book_type = tmp_tran.booktype "; 
                        lcTmptranfilter = lcTmptranfilter + Environment.NewLine; 
                        lcTmptranfilter = lcTmptranfilter + "and vw_fullstk.to_exchange = tmp_tran.exchange_code "; 
                        lcTmptranfilter = lcTmptranfilter + Environment.NewLine; 
                        lcTmptranfilter = lcTmptranfilter + "and vw_fullstk.sys_comp_code = tmp_tran.sys_comp_code ";




                        // The column list follows the case 1 detail query with the G/R/A columns,
                        // but those extra columns are constants: '0' for text and 0 for costprice
                        // and sellprice. The view's own sellprice is returned as sellprice_after.
                        lcSql = "";
                        lcSql = lcSql + "SELECT" + Environment.NewLine;
                        lcSql = lcSql + "       '0' sell_code," + Environment.NewLine;
                        lcSql = lcSql + "       '0' splitno," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.sys_comp_code ," + Environment.NewLine;
                        // to_exchange is returned under the name exchange_code, so readers see the
                        // destination exchange in that column.
                        lcSql = lcSql + "       vw_fullstk.to_exchange exchange_code ," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.stockcode," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.libcode," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.booksize," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.book_type,  " + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.titlecode," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.author_code," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.publish_code," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.barcode," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.selltax_yn," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.title," + Environment.NewLine;
                        lcSql = lcSql + "       '0' title_okey," + Environment.NewLine;
                        lcSql = lcSql + "       '0' alt_title," + Environment.NewLine;
                        lcSql = lcSql + "       '0' reserved_by," + Environment.NewLine;
                        lcSql = lcSql + "       '0' cust_code," + Environment.NewLine;
                        lcSql = lcSql + "       '0' branch_code," + Environment.NewLine;
                        lcSql = lcSql + "       '0' reserved_for," + Environment.NewLine;
                        lcSql = lcSql + "       0 costprice," + Environment.NewLine;
                        lcSql = lcSql + "       0 sellprice," + Environment.NewLine;
                        lcSql = lcSql + "       '0' done_by," + Environment.NewLine;
                        lcSql = lcSql + "       '0' done_date," + Environment.NewLine;
                        lcSql = lcSql + "       '0' ordfiscyr ," + Environment.NewLine;
                        lcSql = lcSql + "       '0' ordseqno," + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.sellprice sellprice_after" + Environment.NewLine;

                        // Three views are comma-joined, and the conditions below link them; a
                        // stock row with no matching vw_seltype or tmp_tran row drops out.
                        lcSql = lcSql + "  FROM vw_fullstk,vw_seltype,tmp_tran" + Environment.NewLine;
                        lcSql = lcSql + Environment.NewLine;
                        // vw_seltype is matched on the row's own exchange_code, booktype and
                        // booksize, while tmp_tran is matched through to_exchange in
                        // lcTmptranfilter.
                        lcSql = lcSql + " WHERE  (vw_fullstk.exchange_code = vw_seltype.exchange_code) and vw_fullstk.book_type=vw_seltype.booktype" + Environment.NewLine;
                        lcSql = lcSql + "" + Environment.NewLine;
                        lcSql = lcSql + "  and (vw_fullstk.book_type = vw_seltype.booktype) and (vw_fullstk.booksize = vw_seltype.booksize)" + Environment.NewLine;
                        lcSql = lcSql + "" + Environment.NewLine;
                        // lcTmptranfilter begins with 'and', so it can follow the firm number and
                        // a space directly.
                        lcSql = lcSql + "  and  vw_fullstk.sys_comp_code = " + gcFirmnumber + " " + lcTmptranfilter + Environment.NewLine;

                        // tcMainstring gets its own line after the join filters and must begin
                        // with 'and' or another clause that can follow.
                        lcSql = lcSql + tcMainstring + Environment.NewLine;

                        break;
                        #endregion
                    case 11:
                        #region "Stock Take angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "              vw_fullstk.stockcode,  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "              vw_fullstk.libcode  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Only the exchange pattern and tcMainstring narrow this stock-take list;
                        // tcBooktypecode is not part of this selector's SQL.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "' " + tcMainstring;


                        #endregion
                        break;



                    case 12:
                        #region "Full Stock angle - lodt_FullStock goods receive"

                        // Same vw_bkkey/vw_fullstk choice as case 1; the goods-receive query below
                        // names its columns through lcsourcetable.
                        if (glOleclass)
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcsourcetable = "vw_bkkey";
                            }
                            else
                            {
                                lcsourcetable = "vw_fullstk";
                            }
                        }

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine ;
                        lcSql = lcSql + "       select " ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".liccode," ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".titlecode," ;
                        lcSql = lcSql + Environment.NewLine;
                        // For book type E the cost comes from cost_lib, and for any other type,
                        // including null, it comes from cost_all. Aliasing the result cost_all
                        // gives readers one column name either way.
                        lcSql = lcSql + "       (Case " ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "              when " + lcsourcetable + ".book_type = 'E' then ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "              " + lcsourcetable + ".cost_lib ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "                else " + Environment.NewLine + lcsourcetable + ".cost_all " + Environment.NewLine + "        End) cost_all, ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".booksize," ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".publish_code," ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".currency_code," ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".uom_code," ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       " + lcsourcetable + ".calctype" ;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + " from " + Environment.NewLine + lcsourcetable;
                        lcSql = lcSql + Environment.NewLine;
                        // A space follows the book type literal, so tcMainstring can start with
                        // 'and'.
                        lcSql = lcSql + " where (" + lcsourcetable + ".sys_comp_code = " + gcFirmnumber + ") and " + lcsourcetable + ".exchange_code like '" + tcExchangecode + "' and " + lcsourcetable + ".book_type like '" + tcBooktypecode + "' " + tcMainstring;
                       

                        #endregion
                        break;

                    case 13:
                    case 15:
                        #region "Update Sell Price(Markup)/Covert Currency Amounts angle"


                        // Selectors 13 and 15 share this statement. It filters only by firm, so
                        // any narrowing by exchange or book type must come through tcMainstring.
                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.exchange_code,  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.cost_all,  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.book_type,  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.titlecode,  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       vw_fullstk.booksize  ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   " + Environment.NewLine + "vw_fullstk  ";
                        lcSql = lcSql + Environment.NewLine;
                        // A line break follows where, and tcMainstring follows the firm number and
                        // a space.
                        lcSql = lcSql + "       where  " + Environment.NewLine + "vw_fullstk.sys_comp_code = " + gcFirmnumber + " " + tcMainstring ;



                        #endregion

                        break;
                    case 14:
                        #region "Purchase Order - label checkbox angle"

                        #region "Select Column"

                        string lcSelectColumn = string.Empty;

                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.exchange_code, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.selltax_yn, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.currency_code, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.sys_comp_code, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        // liccode is returned under the name libcode, the name used by the other
                        // cases that return a library code.
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.liccode libcode, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.barcode, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.titlecode, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.title, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.booksize,  ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.author_code,  ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        lcSelectColumn = lcSelectColumn + "        vw_fullstk.publish_code, ";
                        lcSelectColumn = lcSelectColumn + Environment.NewLine;
                        // qty_in is the constant 0 on every row and closes the column list without
                        // a trailing comma.
                        lcSelectColumn = lcSelectColumn + "        0 qty_in ";


                        #endregion


                        #region "Source Access"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        // lcSelectColumn begins with a line break, so the column list starts on
                        // its own line after select.
                        lcSql = lcSql + "       select " + lcSelectColumn;
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       from   vw_fullstk ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "'  and  vw_fullstk.book_type like '" + tcBooktypecode + "' " + tcMainstring;

                        #endregion

                        #endregion
                        break;
                    
                    case 16:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        // select * returns every vw_fullstk column, so the result's columns follow
                        // the view definition.
                        lcSql = lcSql + "       select  * from vw_fullstk ";
                        lcSql = lcSql + Environment.NewLine;
                        // Only the exchange pattern and tcMainstring filter this selector;
                        // tcBooktypecode is not used.
                        lcSql = lcSql + "       where  vw_fullstk.sys_comp_code = " + gcFirmnumber + " and vw_fullstk.exchange_code like '" + tcExchangecode + "' " + tcMainstring;

                        #endregion
                        break;
                    case 17:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Selectors 17 to 20 read vw_noexhyn instead of vw_fullstk; 17 applies
                        // both code patterns, as vw_fullstk cases 7 and 14 do.
                        lcSql = lcSql + "       * from  vw_noexhyn ";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       where  vw_noexhyn.sys_comp_code =" + gcFirmnumber + " and  vw_noexhyn.exchange_code like '" + tcExchangecode + "'  and  vw_noexhyn.book_type like '" + tcBooktypecode + "' " + tcMainstring + "";


                        #endregion
                        break;
                    case 18:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // As in case 9, tcMainstring follows 'and' and must be a full condition of
                        // its own.
                        lcSql = lcSql + "             vw_noexhyn.libcode   from  vw_noexhyn where vw_noexhyn.sys_comp_code = " + gcFirmnumber + " and  vw_noexhyn.exchange_code like '" + tcExchangecode + "'  and  vw_noexhyn.book_type like '" + tcBooktypecode + "' and " + tcMainstring;



                        #endregion
                        break;
                    case 19:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Only the exchange pattern filters here, and tcMainstring follows a space
                        // after the literal.
                        lcSql = lcSql + "             vw_noexhyn.stockcode   from  vw_noexhyn where vw_noexhyn.sys_comp_code = " + gcFirmnumber + " and vw_noexhyn.exchange_code like '" + tcExchangecode + "' " + tcMainstring + "";



                        #endregion
                        break;
                    case 20:
                        #region "Full Stock angle"

                        lcSql = "";
                        lcSql = lcSql + Environment.NewLine;
                        lcSql = lcSql + "       select  ";
                        lcSql = lcSql + Environment.NewLine;
                        // Joins libcode and to_number of vw_noexhyn with '$' into one key,
                        // stklibcode; for example L1 and 7 give L1$7. No code filter applies, only
                        // the firm number and tcMainstring.
                        lcSql = lcSql + "             vw_noexhyn.libcode || '$' || vw_noexhyn.to_number stklibcode from  vw_noexhyn where vw_noexhyn.sys_comp_code = " + gcFirmnumber + " " + tcMainstring + "";



                        #endregion
                        break;
                }



                // A new adapter replaces whatever moDataadapter held. The shared connection is
                // used as it is and stays open after success.
                moDataadapter = new OracleDataAdapter(lcSql, gcConn);
                // Fill adds the result's columns and rows to lodt; if it throws, control moves to
                // the catch block and lodt is never returned.
                moDataadapter.Fill(lodt);


                // On success gcErrormessage carries a status rather than an error. For example, an
                // empty result gives 'Records Fetched : 0' and is still returned as a table, not
                // null.
                gcErrormessage = "Records Fetched : " + lodt.Rows.Count;

                return lodt;
            }
            catch (Exception ex)
            {
                // Stays 0 when the stack trace carries no readable line number.
                int pnErrorLine = 0;

                // The $-anchored pattern checks that the trace text ends with a ':line N' part; if
                // it does not, the line stays 0.
                if (Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                    {
                        // This match has no $ anchor, so it takes the first ':line N' in the
                        // trace, which in a multi-frame trace can belong to a different frame than
                        // the last one checked above.
                        pnErrorLine = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                // The parts are joined with no separator between the method name and 'Line',
                // giving for example 'Module : CompanyForExchange_BooktypeLine : 0' on the second
                // line.
                gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine
                    + "Module : " + MethodBase.GetCurrentMethod().Name
                    + "Line : " + pnErrorLine.ToString();

                // Closing here means the next call fails the open check until the caller reopens
                // gcConn.
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // The log receives the stack trace, the message, the firm number, the user id
                // joined with the login IP address, and the SQL text built so far, which may be
                // empty.
                WriteToErrorLog("COMPANY TABLE CREATION", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, lcSql);

                // null, not an empty table, signals failure; the reason is in gcErrormessage.
                return null;
            }

        }
    }
}

/*
 * Runs the application's SQL Server reads and returns each result as a DataSet, with one method
 * per report or lookup. The constructor calls setdbconn, which builds ConnStr from the db/db_div
 * entry in config.ini. Every query method opens its own connection from that string. Public fields
 * such as Fdate, Sdate, StartDate, Trs_Year and sp_name are shared state: callers set them before
 * a call, and some methods read sp_name as the procedure to run while others overwrite it with a
 * fixed name. Stored-procedure methods catch errors, show them through Util.InfoMsg and still
 * return their DataSet, while plain-text query methods rethrow to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;

namespace JaltaVio
{
    /// <summary>
    /// Methods read and write the public fields (sp_name above all) without locking, so one
    /// instance used from two threads at once can run a procedure with another call's name or
    /// dates.
    /// </summary>
    class dbconn
    {

        /// <summary>
        /// Starts empty and is only assigned in setdbconn. Every query reads it at call time, so
        /// assigning it later redirects all later calls.
        /// </summary>
        public String ConnStr = "";
        /// <summary>
        /// Holds the procedure that SP_FA_DAYMON, SP_FA_IS_dye, SP_FA_BS_dye, SP_FA_GL,
        /// SP_FA_GL_CASH, SP_FA_VAT_CUST, SP_FA_CUST_TOT and SP_FA_CUST execute, so the caller must
        /// set it first. Many other methods overwrite it with their own fixed name and leave it
        /// that way. After, say, SP_SD_WnMain, a caller-driven method runs SP_SD_WnMain unless
        /// sp_name is set again.
        /// </summary>
        public string sp_name = "";
        public string StartDate = "2018-01-01";
        public string Fdate = "";
        public string Sdate = "";
        public string FJdate = "";
        public string SJdate = "";

        public string Trs_Year = "2022";
        /// <summary>
        /// Only SP_FA_DAYMON sends this field; the other site-aware methods pass the literal "1".
        /// </summary>
        public string FSite_Id = "10";
        public string CountDay = "1";

        /// <summary>
        /// ConnStr is decided from config.ini during construction, so FSMain.ExePathBinA has to
        /// hold its final value before the first instance is created.
        /// </summary>
        public dbconn(String ConnStr_)
        {
            setdbconn();
           
        }
        /// <summary>
        /// Returns true only when a read stream to a fixed public web page can be opened; any
        /// exception, such as a DNS failure, timeout or HTTP error, yields false. The call blocks
        /// the calling thread until it finishes, so on a UI thread the form stops responding
        /// meanwhile.
        /// </summary>
        public bool IsEstablishedNetwork()
        {
            try
            {
                using (var client = new System.Net.WebClient())
                {
                    // No content is read; opening the response is the whole test, and the stream
                    // and client are disposed at once.
                    using (client.OpenRead("http://www.google.com"))
                    { return true; }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Picks the connection string from the db_div setting; it is public, so calling it again
        /// re-reads config.ini.
        /// </summary>
        public void setdbconn()
        {
            String dbs = "db-server.example";
            String dbuser = "YOUR_DB_USER";
            String dbpw = "YOUR_DB_PASSWORD";
            String database = "YOUR_DATABASE";

            String DbGubun = "";
            // Reads key db_div of section db with default "1". The path is ExePathBinA joined
            // directly to config.ini, so that value must already end in a path separator.
            DbGubun = Util.read_ini("db", "db_div", "1", 132, FSMain.ExePathBinA + "config.ini").ToString();
            // Only db_div "2" skips the assignment. ConnStr then keeps its current value, which is
            // empty right after construction, so later queries fail when they connect and the
            // stored-procedure methods report that through InfoMsg. Any other value, including the
            // default "1", builds the string.
            if (!DbGubun.Equals("2"))
            {
                // Uses SQL Server login authentication with the server, uid, pwd and database
                // keywords. The pieces are joined without quoting, so a semicolon inside any of
                // them would split the string into extra keywords.
                ConnStr = "server = "+dbs+"; uid ="+dbuser+"; pwd ="+dbpw+"; database ="+database+";";
            }
        }
        /// <summary>
        /// Writes both values under HKCU\Software\WELVATEC, creating the keys if needed. The value
        /// is stored exactly as passed, with no transformation. Failures are shown to the user and
        /// are not rethrown.
        /// </summary>
        public void setdbconn_user(String email , String value)
        {
            try
            {
                // Keys live under HKEY_CURRENT_USER, so each Windows user has separate values; the
                // stacked using blocks close WELVATEC before Software.
                using (RegistryKey RegKey_Soft = Registry.CurrentUser.CreateSubKey("Software"))
                using (RegistryKey RegKey_Welvatec = RegKey_Soft.CreateSubKey("WELVATEC"))
                {
                    // Existing values named email and login are replaced.
                    RegKey_Welvatec.SetValue("email", email);
                    RegKey_Welvatec.SetValue("login", value);
                }
            }
            catch (System.Exception ex)
            {
                // The caller gets no signal that the write failed; only the message box shows it.
                Util.InfoMsg("error", ex.Message.ToString());
            }
        }

        //일보 
        public DataSet SP_FA_DAYMON()
        {
            // Created before the try so it can be returned even when the query throws.
            DataSet ds = new DataSet("SP_FA_DAYMON");
            // Computed outside the try: an exception from Util.Yesterday reaches the caller
            // instead of InfoMsg.
            String myDY = Util.Yesterday(Fdate);
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    // Runs whatever procedure this.sp_name names at the moment of the call.
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);

                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    // @FJdate gets StartDate, not the FJdate field, and @SJdate gets the value
                    // derived from Fdate; both are sent alongside the Fdate–Sdate period.
                    sqlComm.Parameters.AddWithValue("@FJdate", this.StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", myDY);
                    sqlComm.Parameters.AddWithValue("@FYear", this.Trs_Year);
                    // The only method here that sends the configurable FSite_Id rather than "1".
                    sqlComm.Parameters.AddWithValue("@FSite_Id", this.FSite_Id);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    // No Open call is needed: Fill opens a closed connection itself and closes it
                    // again when done.
                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    // Fill adds one table per result set. If it throws partway, tables already
                    // loaded stay in ds.
                    da.Fill(ds);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and swallowed; the caller gets an empty or partial DataSet and
                // should check Tables.Count before reading Tables[0].
                Util.InfoMsg("error", ex.Message.ToString());
            }
            return ds;
        }
        /// <summary>
        /// Runs arbitrary caller-supplied SQL text, with optional parameters, and returns every
        /// result set. Unlike the stored-procedure methods, failures propagate.
        /// </summary>
        public DataSet GetDataSetWithParameters(string query, List<SqlParameter> parameters)
        {
            DataSet ds = new DataSet();
            SqlConnection cn = new SqlConnection(ConnStr);
            // Opened before the try, so a failed Open propagates directly and the finally block,
            // which has nothing to close yet, never runs.
            cn.Open();
            try
            {
                using (SqlCommand cmd = new SqlCommand(query, cn))
                {

                    // A null list runs the query without parameters; an empty list has the same
                    // effect.
                    if (parameters != null)
                    {

                        // A SqlParameter can belong to only one command's collection, so callers
                        // need fresh parameter objects for each call; passing the same objects
                        // again raises ArgumentException.
                        cmd.Parameters.AddRange(parameters.ToArray());
                    }

                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {

                        da.Fill(ds);
                    }

                    return ds;
                }
            }
            catch
            {
                // Rethrows with the original stack trace, so callers must handle SqlException and
                // similar themselves.
                throw;
            }
            finally
            {
                // Closes the connection on both the success and error paths.
                cn.Close();
            }
        }

        /// <summary>
        /// Loads FA_TS rows for one year and month whose chk column equals "1", ordered by
        /// TS_acnt_id.
        /// </summary>
        public DataSet SP_FA_TS(string TS_Year, string TS_Month)
        {

            String chk = "1";
            try
            {
                using (SqlConnection cn = new SqlConnection(ConnStr))
                {
                    // Opened explicitly; Fill leaves an already open connection open, and the
                    // using block closes it in the end.
                    cn.Open();       // select 후
                    using (SqlCommand cmd = new SqlCommand("select *  from FA_TS where TS_Year=@TS_Year AND  TS_Month=@TS_Month AND chk =@chk order by TS_acnt_id ", cn))
                    {
                        cmd.Parameters.Add(new SqlParameter("TS_Year", TS_Year));
                        cmd.Parameters.Add(new SqlParameter("TS_Month", TS_Month));
                        cmd.Parameters.Add(new SqlParameter("chk", chk));


                        DataSet ds = new DataSet();
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                        // Closes before returning; the using block would close it anyway.
                        cn.Close();

                        return ds;

                    }
                }
            }
            catch
            {
                // Errors reach the caller; nothing is shown here.
                throw;
            }
        }
        //손익계산서 
        public DataSet SP_FA_IS_dye(string Year, string Month)
        {
            // SYear is the prior year: Year "10" gives "9". A non-numeric Year throws
            // FormatException here, before the try, so it reaches the caller, and a null Year
            // converts to 0 and gives "-1".
            String YY = Convert.ToString(Convert.ToInt32(Year) - 1);
            DataSet ds = new DataSet("SP_FA_IS_dye");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    // The procedure again comes from this.sp_name, which the caller sets.
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    // The site is fixed at "1" here, regardless of the FSite_Id field.
                    sqlComm.Parameters.AddWithValue("@FSite_Id", "1");
                    sqlComm.Parameters.AddWithValue("@FYear", Year);
                    sqlComm.Parameters.AddWithValue("@SYear", YY);
                    sqlComm.Parameters.AddWithValue("@FMonth", Month);



                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);


                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //대차대조표 
        public DataSet SP_FA_BS_dye(string Year, string Month)
        {
            // Same year arithmetic as SP_FA_IS_dye: Year "10" sends @SYear "9", and a bad Year
            // throws before the try.
            String YY = Convert.ToString(Convert.ToInt32(Year) - 1);
            DataSet ds = new DataSet("SP_FA_BS_dye");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FSite_Id", "1");
                    sqlComm.Parameters.AddWithValue("@FYear", Year);
                    sqlComm.Parameters.AddWithValue("@SYear", YY);
                    sqlComm.Parameters.AddWithValue("@FMonth", Month);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                   
                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //계정별시산표
        public DataSet SP_FA_GL(String FAcnt_id, String SAcnt_id)
        {
            // Sends an account range FAcnt_id–SAcnt_id with the shared period fields.
            // Util.Yesterday runs inside the try here, so its failures go to InfoMsg, unlike
            // SP_FA_DAYMON.
            DataSet ds = new DataSet("SP_FA_GL");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(Fdate));
                    sqlComm.Parameters.AddWithValue("@FYear", this.Trs_Year);
                    sqlComm.Parameters.AddWithValue("@FAcnt_id", FAcnt_id);
                    sqlComm.Parameters.AddWithValue("@SAcnt_id", SAcnt_id);
                    sqlComm.Parameters.AddWithValue("@FSite_id", "1");
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //계정별시산표 (현금)
        public DataSet SP_FA_GL_CASH(String FAcnt_id, String SAcnt_id)
        {
            // Sends exactly the parameters of SP_FA_GL; only the DataSet name differs, and sp_name
            // decides which procedure runs.
            DataSet ds = new DataSet("SP_FA_GL_CASH");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(Fdate));
                    sqlComm.Parameters.AddWithValue("@FYear", this.Trs_Year);
                    sqlComm.Parameters.AddWithValue("@FAcnt_id", FAcnt_id);
                    sqlComm.Parameters.AddWithValue("@SAcnt_id", SAcnt_id);
                    sqlComm.Parameters.AddWithValue("@FSite_id", "1");
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //부가세대사
        public DataSet SP_FA_VAT_CUST(String FCust_id, String SCust_id,string FSel)
        {
            // Sends the Fdate–Sdate period with a customer range and FSel; StartDate and Trs_Year
            // are not sent.
            DataSet ds = new DataSet("SP_FA_VAT_CUST");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    sqlComm.Parameters.AddWithValue("@FCust_id", FCust_id);
                    sqlComm.Parameters.AddWithValue("@SCust_id", SCust_id);
                    sqlComm.Parameters.AddWithValue("@FSel", FSel);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }

        //수불부 (주간 월간)
        public DataSet SP_SD_WnMain(string FLC, string FCha, string FSel)
        {
            DataSet ds = new DataSet("SP_SD_WnMain");
            try
            {
                // Overwrites the shared sp_name, and the change outlasts this call.
                sp_name = "SP_SD_WnMain";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FLC", FLC);
                    sqlComm.Parameters.AddWithValue("@FCha", FCha);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //수불부 (주간 월간)
        public DataSet SP_SD_WnSuib(string FLC, string FCha, string FSel)
        {
            DataSet ds = new DataSet("SP_SD_WnSuib");
            try
            {
                // Also leaves sp_name set to this procedure after returning.
                sp_name = "SP_SD_WnSuib";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FLC", FLC);
                    sqlComm.Parameters.AddWithValue("@FCha", FCha);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //사원정보 
        public DataSet SELECT_EM_EMP(string FCode, string SCode,string SEL_CHK)
        {


            try
            {
                using (SqlConnection cn = new SqlConnection(ConnStr))
                {
                    cn.Open();       // select 후
                    // Both bounds are inclusive, so FCode equal to SCode selects that one code,
                    // and FCode above SCode returns an empty table. Rows are sorted by EMP_NM
                    // rather than by code.
                    using (SqlCommand cmd = new SqlCommand("select *  from CM_EMP  where EMP_CD >= @FCode AND  EMP_CD <= @SCode AND SEL_CHK = @SEL_CHK  order by EMP_NM ", cn))
                    {
                        cmd.Parameters.Add(new SqlParameter("FCode", FCode));
                        cmd.Parameters.Add(new SqlParameter("SCode", SCode));
                        cmd.Parameters.Add(new SqlParameter("SEL_CHK", SEL_CHK));


                        DataSet ds = new DataSet();
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                        cn.Close();

                        return ds;

                    }
                }
            }
            catch
            {
                throw;
            }
        }

        //계정별 거래내역서
        public DataSet SP_FA_ACCSH_SLIP(string FAcc_Id, String SAcc_Id)
        {
            DataSet ds = new DataSet("SP_FA_ACCSH_SLIP");
            try
            {
                // Sends only the account range; no period fields are involved.
                sp_name = "SP_FA_ACCSH_SLIP";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FAcc_Id", FAcc_Id);
                    sqlComm.Parameters.AddWithValue("@SAcc_Id", SAcc_Id);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }

        //업체별 원장 Hap_Cust
        public DataSet SP_SD_PANA_Hap_Cust(string FDATE, string SDATE, string FCust, string SCust, string FJepum, string SJepum)
        {
            DataSet ds = new DataSet("SP_SD_PANA_Hap_Cust");
            try
            {
                // Dates come from the arguments, not the Fdate/Sdate fields, so these methods
                // ignore the shared period state.
                sp_name = "SP_SD_PANA_Hap_Cust";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FCust", FCust);
                    sqlComm.Parameters.AddWithValue("@SCust", SCust);
                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //제품별 원장 SP_SD_PANA_Hap_Jepum
        public DataSet SP_SD_PANA_Hap_Jepum(string FDATE, string SDATE, string FJepum, string SJepum)
        {
            DataSet ds = new DataSet("SP_SD_PANA_Hap_Jepum");
            try
            {
                // Same range pattern as the customer ledger, without the customer bounds.
                sp_name = "SP_SD_PANA_Hap_Jepum";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }

        //제품별 리스트
        public DataSet SP_SD_PANA_List_Jepum(string FDATE, string SDATE, string FCust, string SCust, string FJepum, string SJepum, string FKu = "1")
        {
            // The procedure and DataSet name are SP_SD_PanA_List, not the method's name.
            DataSet ds = new DataSet("SP_SD_PanA_List");
            try
            {
                sp_name = "SP_SD_PanA_List";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FCust", FCust);
                    sqlComm.Parameters.AddWithValue("@SCust", SCust);
                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);
                    // FKu defaults to "1" here and is sent as @Fkubun; callers can override it.
                    sqlComm.Parameters.AddWithValue("@Fkubun", FKu);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //제품별 리스트
        public DataSet SP_SD_PANA_List_Jepum2(string FDATE, string SDATE, string FCust, string SCust, string FJepum, string SJepum, string FKu = "2")
        {
            DataSet ds = new DataSet("SP_SD_PanA_List2");
            try
            {
                // Runs SP_SD_PanA_List2, with @Fkubun defaulting to "2".
                sp_name = "SP_SD_PanA_List2";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FCust", FCust);
                    sqlComm.Parameters.AddWithValue("@SCust", SCust);
                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);
                    sqlComm.Parameters.AddWithValue("@Fkubun", FKu);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //제품별 리스트
        public DataSet SP_SD_PANA_List_Jepum3(string FDATE, string SDATE, string FCust, string SCust, string FJepum, string SJepum, string FKu = "2")
        {
            DataSet ds = new DataSet("SP_SD_PanA_List3");
            try
            {
                // Runs SP_SD_PanA_List3, also with @Fkubun defaulting to "2".
                sp_name = "SP_SD_PanA_List3";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FCust", FCust);
                    sqlComm.Parameters.AddWithValue("@SCust", SCust);
                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);
                    sqlComm.Parameters.AddWithValue("@Fkubun", FKu);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //재고수불부(품종별)
        public DataSet SP_SD_PANA_STOCK(String FDATE, String SDATE, String FJepum, String SJepum)
        {
            // Runs SP_SD_PANA_STOCK_new; the DataSet carries that name too.
            DataSet ds = new DataSet("SP_SD_PANA_STOCK_new");
            try
            {

                sp_name = "SP_SD_PANA_STOCK_new";

                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    // Derived from the FDATE argument, not the Fdate field, and inside the try, so
                    // a Util.Yesterday failure is reported through InfoMsg.
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(FDATE));

                    sqlComm.Parameters.AddWithValue("@FJepum ", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum ", SJepum);


                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //재고수불부
        public DataSet SP_SD_PANA_STOCK_List(String FDATE, String SDATE, String FJepum, String SJepum)
        {
            DataSet ds = new DataSet("SP_SD_PANA_STOCK_List");
            try
            {

                // Same opening-balance pattern as SP_SD_PANA_STOCK: StartDate to the value derived
                // from FDATE, then the FDATE–SDATE period.
                sp_name = "SP_SD_PANA_STOCK_List";

                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(FDATE));

                    sqlComm.Parameters.AddWithValue("@FJepum", FJepum);
                    sqlComm.Parameters.AddWithValue("@SJepum", SJepum);


                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //거래명세서
        public DataSet SELECT_JH_PRINT(string CodeYe, string CodeMo, string FCust_Id, string SCust_Id)
        {
            try
            {
                // The left join keeps CM_JH rows with no matching CM_CUST row; for those,
                // Cust_Name and Dae come back as DBNull. The customer range is inclusive on both
                // ends.
                String sQuery1 = "SELECT   CM_JH.CodeYe,   CM_JH.CodeMo, CM_JH.Cust_Id, CM_JH.CustName, CM_JH.Kum,  CM_JH.basekum,  CM_JH.Chil1, CM_JH.Chil2, CM_JH.Wolsu  ,                  CM_CUST.Cust_Name ,CM_CUST.Dae ,CM_JH.jeog FROM   CM_JH left join  CM_CUST  ON (CM_JH.Cust_Id = CM_CUST.Cust_Id) WHERE  ( CM_JH.CodeYe = @CodeYe) and 	  (  CM_JH.CodeMo = @CodeMo )	 and                ( CM_JH.Cust_Id >= @FCust_Id  )  and                ( CM_JH.Cust_Id <= @SCust_Id )  order by  CM_JH.Cust_Id ";
                using (SqlConnection cn = new SqlConnection(ConnStr))
                {
                    // Explicit Open as in the other text queries; errors propagate to the caller.
                    cn.Open();       // select 후
                    using (SqlCommand cmd = new SqlCommand(sQuery1, cn))
                    {

                        cmd.Parameters.Add(new SqlParameter("CodeYe", CodeYe));
                        cmd.Parameters.Add(new SqlParameter("CodeMo", CodeMo));
                        cmd.Parameters.Add(new SqlParameter("FCust_Id", FCust_Id));
                        cmd.Parameters.Add(new SqlParameter("SCust_Id", SCust_Id));



                        DataSet ds = new DataSet();
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }

                        cn.Close();
                        return ds;

                    }
                }
            }
            catch
            {
                throw;
            }
        }
        //거래명세서 리스트
        public DataSet SP_SD_VAT_Print_List(string FDATE, string SDATE, string FCust, string SCust)
        {
            DataSet ds = new DataSet("SP_SD_VAT_Print_List");
            try
            {
                // Runs SP_SD_VAT_Print_List for an inclusive-looking date and customer range given
                // as arguments.
                sp_name = "SP_SD_VAT_Print_List";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FDATE", FDATE);
                    sqlComm.Parameters.AddWithValue("@SDATE", SDATE);
                    sqlComm.Parameters.AddWithValue("@FCust", FCust);
                    sqlComm.Parameters.AddWithValue("@SCust", SCust);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //제품관리 거래명세서
        public DataSet RptPanA_Geore(String FNUM, String SNUM)
        {
            DataSet ds = new DataSet("SD_SD_PanA_GEORE");
            try
            {
                // Runs SD_SD_PanA_GEORE, the only procedure here with an SD_SD prefix, for the
                // FNUM–SNUM range.
                sp_name = "SD_SD_PanA_GEORE";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@FNUM", FNUM);
                    sqlComm.Parameters.AddWithValue("@SNUM", SNUM);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //매출매입집계표  합계 
        public DataSet SP_FA_CUST_TOT(String FAcnt_id, String FCUST_ID, String SCUST_ID)
        {
            DataSet ds = new DataSet("SP_FA_CUST_TOT");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    // Sends the same parameter set as SP_FA_CUST; this.sp_name alone decides which
                    // procedure runs.
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(Fdate));
                    sqlComm.Parameters.AddWithValue("@FYear", this.Trs_Year);
                    sqlComm.Parameters.AddWithValue("@FAcnt_id", FAcnt_id);
                    sqlComm.Parameters.AddWithValue("@FCUST_ID", FCUST_ID);
                    sqlComm.Parameters.AddWithValue("@SCUST_ID", SCUST_ID);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);


                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //매출매입집계표 
        public DataSet SP_FA_CUST(string FAcnt_id, String FCUST_ID, String SCUST_ID)
        {
            DataSet ds = new DataSet("SP_FA_CUST");
            try
            {
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    // Uses the shared Fdate, Sdate, StartDate and Trs_Year fields plus an account
                    // and a customer range.
                    SqlCommand sqlComm = new SqlCommand(this.sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@Fdate", this.Fdate);
                    sqlComm.Parameters.AddWithValue("@Sdate", this.Sdate);
                    sqlComm.Parameters.AddWithValue("@FJdate", StartDate);
                    sqlComm.Parameters.AddWithValue("@SJdate", Util.Yesterday(Fdate));
                    sqlComm.Parameters.AddWithValue("@FYear", this.Trs_Year);
                    sqlComm.Parameters.AddWithValue("@FAcnt_id", FAcnt_id);
                    sqlComm.Parameters.AddWithValue("@FCUST_ID", FCUST_ID);
                    sqlComm.Parameters.AddWithValue("@SCUST_ID", SCUST_ID);
                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);


                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }


        //인사급여관리 SP_PAY_LIST1   
        public DataSet SP_PAY_LIST1(String comp_cd, String ye, String mon, String div1, String div2)
        {
            DataSet ds = new DataSet("SP_PAY_LIST1");
            try
            {
                // Overwrites sp_name, and the change outlasts this call.
                sp_name = "SP_PAY_LIST1";
                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@fcomp ", comp_cd);
                    sqlComm.Parameters.AddWithValue("@fye", ye);
                    sqlComm.Parameters.AddWithValue("@fmo", mon);

                    sqlComm.Parameters.AddWithValue("@fdiv1", div1);
                    sqlComm.Parameters.AddWithValue("@fdiv2", div2);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                    // Only the first table is read, and it must have an emp_nm column. A missing
                    // column throws inside the try, so it is reported through InfoMsg and ds is
                    // still returned filled.
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow thisRow in ds.Tables[0].Rows)
                        {
                            Console.WriteLine(thisRow["emp_nm"]);
                        }
                    }

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
        //일반급여지급 급여항목
        public DataSet SELECT_dp_payitem(string comp_cd)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ConnStr))
                {
                    cn.Open();       // select 후
                    // Returns every dq_payitem row for one comp_cd; errors propagate to the
                    // caller.
                    using (SqlCommand cmd = new SqlCommand("select *  from dq_payitem where comp_cd=@comp_cd", cn))
                    {
                        cmd.Parameters.Add(new SqlParameter("comp_cd", comp_cd));


                        DataSet ds = new DataSet();
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                        cn.Close();

                        return ds;

                    }
                }
            }
            catch
            {
                throw;
            }

        }

        //일반급여지급 사원정보
        public DataSet SELECT_dp_emp(string comp_cd)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ConnStr))
                {
                    cn.Open();       // select 후
                    // Same shape as SELECT_dp_payitem, against dq_emp.
                    using (SqlCommand cmd = new SqlCommand("select *  from dq_emp  where comp_cd=@comp_cd", cn))
                    {
                        cmd.Parameters.Add(new SqlParameter("comp_cd", comp_cd));


                        DataSet ds = new DataSet();
                        using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                        {
                            da.Fill(ds);
                        }
                        cn.Close();

                        return ds;

                    }
                }
            }
            catch
            {
                throw;
            }

        }

        //인사급여관리 년차내역현황
        public DataSet SP_PAY_HYU(String comp_cd, String fdt, String sdt, String div1)
        {
            DataSet ds;
            // div1 "1" selects SP_year_HYUQ, and any other value, including an empty string,
            // selects SP_year_HYU2Q. A null div1 throws NullReferenceException here, before the
            // try, so it reaches the caller.
            if (div1.Equals("1"))
            {
                ds = new DataSet("SP_year_HYUQ");
                sp_name = "SP_year_HYUQ";
            }
            else
            {
                ds = new DataSet("SP_year_HYU2Q");
                sp_name = "SP_year_HYU2Q";
            }

            try
            {

                using (SqlConnection SqlConn = new SqlConnection(ConnStr))
                {
                    SqlCommand sqlComm = new SqlCommand(sp_name, SqlConn);
                    sqlComm.Parameters.AddWithValue("@fcomp ", comp_cd);
                    sqlComm.Parameters.AddWithValue("@fdt", fdt);
                    sqlComm.Parameters.AddWithValue("@sdt", sdt);

                    sqlComm.CommandType = CommandType.StoredProcedure;

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = sqlComm;
                    da.Fill(ds);

                    // Like SP_PAY_LIST1, this expects an emp_nm column in the first table; its
                    // absence is reported through InfoMsg.
                    if (ds.Tables.Count > 0)
                    {
                        foreach (DataRow thisRow in ds.Tables[0].Rows)
                        {
                            Console.WriteLine(thisRow["emp_nm"]);
                        }
                    }

                }
            }
            catch (Exception ex2)
            {
                Util.InfoMsg("error", ex2.Message.ToString());
            }
            return ds;
        }
    }
}

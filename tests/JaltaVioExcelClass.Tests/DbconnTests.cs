using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using JaltaVio;
using Microsoft.Win32;
using Xunit;

// dbconn 의 호출이 SQL Server 대체품(stubs/sqlserver, 127.0.0.1:1433)을 거쳐 도는지 본다.
public class DbconnTests
{
    /// <summary>
    /// Each call makes a new folder and a new dbconn, so settings such as Fdate or sp_name never
    /// carry over between calls.
    /// </summary>
    internal static dbconn Db()
    {
        FSMain.ExePathBinA = Path.Combine(Path.GetTempPath(), "bina-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(FSMain.ExePathBinA);
        return new dbconn("");
    }

    /// 대체품에 SQLite 문장을 돌린다(표 만들기, 행 넣기)
    internal static void Sql(string batch) => Db().GetDataSetWithParameters(batch, null);

    /// <summary>
    /// Reads the Acnt_Name column of the first table in row order. Every procedure table in the
    /// theory carries that column for this purpose.
    /// </summary>
    static List<string> Names(DataSet ds) => ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["Acnt_Name"].ToString()).ToList();

    public static IEnumerable<object[]> Procedures()
    {
        object[] Case(string proc, string column, string value, Func<dbconn, DataSet> call) => new object[] { proc, column, value, call };
        yield return Case("SP_FA_DAYMON", "SJdate", "2024-02-29", d => { d.Fdate = "2024-03-01"; return d.SP_FA_DAYMON(); });
        yield return Case("SP_FA_IS_dye", "SYear", "2023", d => d.SP_FA_IS_dye("2024", "05"));
        yield return Case("SP_FA_BS_dye", "FMonth", "05", d => d.SP_FA_BS_dye("2024", "05"));
        yield return Case("SP_FA_GL", "FAcnt_id", "101", d => { d.Fdate = "2024-01-01"; return d.SP_FA_GL("101", "199"); });
        yield return Case("SP_FA_GL_CASH", "SAcnt_id", "199", d => { d.Fdate = "2024-01-01"; return d.SP_FA_GL_CASH("101", "199"); });
        yield return Case("SP_FA_VAT_CUST", "FSel", "2", d => d.SP_FA_VAT_CUST("C1", "C9", "2"));
        yield return Case("SP_SD_WnMain", "FLC", "LC7", d => d.SP_SD_WnMain("LC7", "1", ""));
        yield return Case("SP_SD_WnSuib", "FCha", "3", d => d.SP_SD_WnSuib("LC7", "3", ""));
        yield return Case("SP_FA_ACCSH_SLIP", "FAcc_Id", "A1", d => d.SP_FA_ACCSH_SLIP("A1", "A9"));
        yield return Case("SP_SD_PANA_Hap_Cust", "SCust", "C9", d => d.SP_SD_PANA_Hap_Cust("2024-01-01", "2024-01-31", "C1", "C9", "J1", "J9"));
        yield return Case("SP_SD_PANA_Hap_Jepum", "FJepum", "J1", d => d.SP_SD_PANA_Hap_Jepum("2024-01-01", "2024-01-31", "J1", "J9"));
        // The three list-method variants are told apart both by table name and by the Fkubun value
        // each one sends (1, 2 and a date for the third).
        yield return Case("SP_SD_PanA_List", "Fkubun", "1", d => d.SP_SD_PANA_List_Jepum("2024-01-01", "2024-01-31", "C1", "C9", "J1", "J9"));
        yield return Case("SP_SD_PanA_List2", "Fkubun", "2", d => d.SP_SD_PANA_List_Jepum2("2024-01-01", "2024-01-31", "C1", "C9", "J1", "J9"));
        yield return Case("SP_SD_PanA_List3", "FDATE", "2024-01-01", d => d.SP_SD_PANA_List_Jepum3("2024-01-01", "2024-01-31", "C1", "C9", "J1", "J9"));
        yield return Case("SP_SD_PANA_STOCK_new", "FJepum", "J1", d => d.SP_SD_PANA_STOCK("2024-01-01", "2024-01-31", "J1", "J9"));
        yield return Case("SP_SD_PANA_STOCK_List", "SJdate", "2023-12-31", d => d.SP_SD_PANA_STOCK_List("2024-01-01", "2024-01-31", "J1", "J9"));
        yield return Case("SP_SD_VAT_Print_List", "FCust", "C1", d => d.SP_SD_VAT_Print_List("2024-01-01", "2024-01-31", "C1", "C9"));
        yield return Case("SD_SD_PanA_GEORE", "SNUM", "S9", d => d.RptPanA_Geore("S1", "S9"));
        yield return Case("SP_FA_CUST_TOT", "FCUST_ID", "C1", d => { d.Fdate = "2024-01-01"; return d.SP_FA_CUST_TOT("101", "C1", "C9"); });
        yield return Case("SP_FA_CUST", "FAcnt_id", "101", d => { d.Fdate = "2024-01-01"; return d.SP_FA_CUST("101", "C1", "C9"); });
        yield return Case("SP_PAY_LIST1", "fcomp", "K1", d => d.SP_PAY_LIST1("K1", "2024", "01", "1", "2"));
        // SP_PAY_HYU targets a different table depending on its last argument: "1" reads
        // SP_year_HYUQ through fdt, and "2" reads SP_year_HYU2Q through sdt.
        yield return Case("SP_year_HYUQ", "fdt", "2024-01-01", d => d.SP_PAY_HYU("K1", "2024-01-01", "2024-12-31", "1"));
        yield return Case("SP_year_HYU2Q", "sdt", "2024-12-31", d => d.SP_PAY_HYU("K1", "2024-01-01", "2024-12-31", "2"));
    }

    [Theory]
    [MemberData(nameof(Procedures))]
    public void ProcedureReturnsItsRowsWithParametersApplied(string proc, string column, string value, object call)
    {
        // Two rows go in, one whose column equals the expected value and one with 'other'. Getting
        // back only the first row shows that the parameter reached the query.
        Sql($"drop table if exists {proc}; create table {proc}({column} text, Acnt_Name text, emp_nm text); "
            + $"insert into {proc} values('{value}', '현금', '김'); insert into {proc} values('other', '예금', '이');");
        var db = Db();
        db.sp_name = proc;
        Assert.Contains("server = db-server.example;", db.ConnStr);
        DataSet ds = null;
        // No message box may appear; a box here would mean the call failed inside dbconn.
        Assert.Empty(Boxes.Catch(() => ds = ((Func<dbconn, DataSet>)call)(db)));
        Assert.Equal(new[] { "현금" }, Names(ds));
    }

    [Fact]
    public void TextQueriesBindTheirParameters()
    {
        Sql("drop table if exists FA_TS; create table FA_TS(TS_Year text, TS_Month text, chk text, TS_acnt_id text, Acnt_Name text);"
            + "insert into FA_TS values('2024','01','1','2','예금'); insert into FA_TS values('2024','01','1','1','현금');"
            + "insert into FA_TS values('2024','01','0','3','미결'); insert into FA_TS values('2024','02','1','4','다음달');"
            + "drop table if exists CM_EMP; create table CM_EMP(EMP_CD text, EMP_NM text, SEL_CHK text);"
            + "insert into CM_EMP values('E2','나','1'); insert into CM_EMP values('E1','가','1'); insert into CM_EMP values('E3','다','0'); insert into CM_EMP values('E9','라','1');"
            + "drop table if exists CM_JH; create table CM_JH(CodeYe, CodeMo, Cust_Id, CustName, Kum, basekum, Chil1, Chil2, Wolsu, jeog);"
            + "drop table if exists CM_CUST; create table CM_CUST(Cust_Id, Cust_Name, Dae);"
            + "insert into CM_JH values('2024','01','C2','둘','10','0','1','2','3','x'); insert into CM_JH values('2024','01','C1','하나','20','0','1','2','3','x');"
            + "insert into CM_JH values('2024','02','C1','하나','30','0','1','2','3','x'); insert into CM_CUST values('C1','거래처1','대표1');"
            + "drop table if exists dq_payitem; create table dq_payitem(comp_cd, kb01); insert into dq_payitem values('K1','기본급'); insert into dq_payitem values('K2','x');"
            + "drop table if exists dq_emp; create table dq_emp(comp_cd, emp_nm); insert into dq_emp values('K1','김'); insert into dq_emp values('K2','이');");
        var db = Db();
        // Only 2024/01 rows with chk 1 qualify, so the '0' row and the February row drop out. The
        // two left come back ordered by TS_acnt_id, which puts account 1 (현금) before 2 (예금).
        Assert.Equal(new[] { "현금", "예금" }, Names(db.SP_FA_TS("2024", "01")));
        // E1 to E5 with SEL_CHK 1 keeps E1 and E2 in code order. E3 fails the flag and E9 falls
        // outside the range.
        Assert.Equal(new[] { "가", "나" }, db.SELECT_EM_EMP("E1", "E5", "1").Tables[0].Rows.Cast<DataRow>().Select(r => r["EMP_NM"].ToString()));
        // Rows for 2024/01 in C1 to C5 come back sorted by Cust_Id. Customer names are joined from
        // CM_CUST, so C2, which has no CM_CUST row, still appears but with a null name.
        var jh = db.SELECT_JH_PRINT("2024", "01", "C1", "C5").Tables[0].Rows.Cast<DataRow>().ToList();
        Assert.Equal(new[] { "C1", "C2" }, jh.Select(r => r["Cust_Id"].ToString()));
        Assert.Equal("거래처1", jh[0]["Cust_Name"]);
        Assert.Equal(DBNull.Value, jh[1]["Cust_Name"]);
        Assert.Equal("기본급", db.SELECT_dp_payitem("K1").Tables[0].Rows.Cast<DataRow>().Single()["kb01"]);
        Assert.Equal("김", db.SELECT_dp_emp("K1").Tables[0].Rows.Cast<DataRow>().Single()["emp_nm"]);
    }

    [Fact]
    public void GetDataSetWithParametersRunsWithAndWithoutParameters()
    {
        var db = Db();
        var all = db.GetDataSetWithParameters("select 'a' as Acnt_Name union all select 'b' order by 1", null);
        Assert.Equal(new[] { "a", "b" }, Names(all));
        // With null the batch runs as it is; with a list each SqlParameter is bound by name, so
        // @name yields the given value.
        var one = db.GetDataSetWithParameters("select @name as Acnt_Name", new List<SqlParameter> { new SqlParameter("@name", "현금") });
        Assert.Equal(new[] { "현금" }, Names(one));
    }

    [Fact]
    public void FailedCallShowsItsErrorAndReturnsAnEmptyDataSet()
    {
        var db = Db();
        db.sp_name = "SP_NOT_THERE";
        db.Fdate = "2024-01-01";
        DataSet ds = null;
        // SP_FA_GL runs the procedure named by sp_name. When that fails it shows exactly one box
        // with the server's error and returns a DataSet without tables. GetDataSetWithParameters,
        // by contrast, lets the SqlException through to the caller.
        var shown = Boxes.Catch(() => ds = db.SP_FA_GL("1", "2"));
        Assert.Empty(ds.Tables);
        Assert.Contains("Could not find stored procedure 'SP_NOT_THERE'.", Assert.Single(shown));
        Assert.Throws<SqlException>(() => db.GetDataSetWithParameters("select * from no_such_table", null));
    }

    [Fact]
    public void DbDiv2InConfigIniLeavesConnStrEmpty()
    {
        string dir = Path.Combine(Path.GetTempPath(), "bina-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "config.ini", "[db]\ndb_div=2\n");
        FSMain.ExePathBinA = dir;
        var db = new dbconn("");
        Assert.Equal("", db.ConnStr);
        db.sp_name = "SP_FA_GL";
        var shown = Boxes.Catch(() => Assert.Empty(db.SP_FA_GL("1", "2").Tables));
        Assert.Single(shown);
    }

    [Fact]
    public void SetdbconnUserWritesEmailAndLogin()
    {
        Db().setdbconn_user("a@b.kr", "사용자");
        // setdbconn_user stores both values under a key in the current user's registry hive; the
        // test reads them back from there.
        using (var key = Registry.CurrentUser.OpenSubKey(@"Software\WELVATEC"))
        {
            Assert.Equal("a@b.kr", key.GetValue("email"));
            Assert.Equal("사용자", key.GetValue("login"));
        }
    }

    [Fact]
    public void IsEstablishedNetworkNeedsAnAnsweringSite()
    {
        const string entry = "127.0.0.1 www.google.com";
        // The hosts entry sends the probed host name to the loopback address. Nothing listens
        // there at first, so the check must report false.
        File.AppendAllText("/etc/hosts", entry + "\n");
        try
        {
            var db = Db();
            Assert.False(db.IsEstablishedNetwork());
            var site = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"))).FullName;
            // The served file holds the text the check expects from the probed site.
            File.WriteAllText(Path.Combine(site, "ncsi.txt"), "Microsoft NCSI");
            using (var server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3", $"-m http.server 80 --bind 127.0.0.1 --directory \"{site}\"") { UseShellExecute = false, RedirectStandardError = true }))
            {
                // Waits up to 100 tries of 100 ms, about ten seconds, for the local web server to
                // accept connections before checking again.
                for (int i = 0; i < 100; i++)
                {
                    try { using (new TcpClient("127.0.0.1", 80)) break; } catch (SocketException) { System.Threading.Thread.Sleep(100); }
                }
                Assert.True(db.IsEstablishedNetwork());
                server.Kill();
            }
        }
        finally
        {
            // The entry is removed in finally so a failed assertion does not leave the hosts file
            // pointing at the loopback address.
            File.WriteAllLines("/etc/hosts", File.ReadAllLines("/etc/hosts").Where(l => l != entry));
        }
    }
}

-- Sample rows for the example (JaltaVioExcelClass/example): 총계정원장 of March 2024.
create table FA_TS(TS_Year, TS_Month, chk, TS_acnt_id, Debit_Rem, Debit, Acnt_Name, Credit, Credit_Rem);
insert into FA_TS values ('2024', '03', '1', '101', '1,200,000', '350,000', '현금', '120,000', '1,430,000');
insert into FA_TS values ('2024', '03', '1', '102', '5,000,000', '1,000,000', '보통예금', '800,000', '5,200,000');
insert into FA_TS values ('2024', '03', '1', '108', '2,300,000', '700,000', '외상매출금', '900,000', '2,100,000');
insert into FA_TS values ('2024', '03', '1', '251', '900,000', '200,000', '외상매입금', '400,000', '1,100,000');
insert into FA_TS values ('2024', '03', '1', '401', '0', '0', '상품매출', '1,500,000', '1,500,000');

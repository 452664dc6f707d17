#!/usr/bin/env python3
"""Stand-in for SQL Server, written for this project from dbconn's calls: a TDS listener that is enough for
Mono's System.Data.SqlClient. Its data lives in SQLite.

- A SQL batch runs as SQLite SQL, statement by statement; each SELECT returns its rows.
- sp_executesql runs its text with its @parameters bound (SQLite reads @name itself).
- Any other stored procedure returns the rows of the table named like the procedure, keeping the rows whose
  columns named like the call's parameters (the name without @, trimmed) equal the values. No business logic of
  the real procedures is here. A procedure with no such table fails with an ERROR token.
Every column is sent as nvarchar, NULL kept.

tds_server.py [--port 1433] [--db FILE] [--load FILE.sql]   (default database: in memory, for the life of the process)"""
import argparse, socket, socketserver, sqlite3, struct, threading

COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General_CI_AS
PACKET = 8000


def ucs2(s):
    return s.encode("utf-16-le")


def b_varchar(s):
    return bytes([len(s)]) + ucs2(s)


def us_varchar(s):
    return struct.pack("<H", len(s)) + ucs2(s)


def done(token, status, count=0):
    return struct.pack("<BHHQ", token, status, 0xC1, count)


def error(msg, number=50000):
    body = struct.pack("<iBB", number, 1, 16) + us_varchar(msg) + b_varchar("tds-stand-in") + b_varchar("") + struct.pack("<i", 1)
    return struct.pack("<BH", 0xAA, len(body)) + body


def envchange(kind, new, old):
    body = bytes([kind]) + new + old
    return struct.pack("<BH", 0xE3, len(body)) + body


def result_set(columns, rows):
    out = bytearray(struct.pack("<BH", 0x81, len(columns)))
    for name in columns:
        out += struct.pack("<IHBH", 0, 0x0001, 0xE7, 8000) + COLLATION + b_varchar(name)
    for row in rows:
        out.append(0xD1)
        for v in row:
            if v is None:
                out += b"\xff\xff"
            else:
                data = ucs2(str(v))[:8000]
                out += struct.pack("<H", len(data)) + data
    return bytes(out)


class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        b = self.data[self.pos:self.pos + n]
        self.pos += n
        return b

    def u8(self):
        return self.take(1)[0]

    def u16(self):
        return struct.unpack("<H", self.take(2))[0]

    def u32(self):
        return struct.unpack("<I", self.take(4))[0]

    def skip_all_headers(self):
        self.take(self.u32() - 4 if len(self.data) >= 4 else 0)

    def value(self):
        """TYPE_INFO followed by the value, for the types the client sends."""
        t = self.u8()
        if t in (0xE7, 0xA7):  # NVARCHAR, VARCHAR
            maxlen = self.u16()
            self.take(5)
            if maxlen == 0xFFFF:  # PLP
                total = struct.unpack("<Q", self.take(8))[0]
                if total == 0xFFFFFFFFFFFFFFFF:
                    return None
                data = bytearray()
                while True:
                    n = self.u32()
                    if n == 0:
                        break
                    data += self.take(n)
            else:
                n = self.u16()
                if n == 0xFFFF:
                    return None
                data = self.take(n)
            return bytes(data).decode("utf-16-le" if t == 0xE7 else "cp949")
        if t in (0x26, 0x68, 0x6D):  # INTN, BITN, FLTN
            self.u8()
            n = self.u8()
            if n == 0:
                return None
            raw = self.take(n)
            if t == 0x6D:
                return struct.unpack("<d" if n == 8 else "<f", raw)[0]
            return int.from_bytes(raw, "little", signed=True)
        raise ValueError("parameter type 0x%02x is not supported by the stand-in" % t)


class Handler(socketserver.BaseRequestHandler):
    def setup(self):
        self.db = self.server.db
        self.lock = self.server.lock

    def read_message(self):
        ptype, data = None, bytearray()
        while True:
            head = self.recv_exact(8)
            if head is None:
                return None, None
            ptype, status, length = head[0], head[1], struct.unpack(">H", head[2:4])[0]
            data += self.recv_exact(length - 8)
            if status & 0x01:
                return ptype, bytes(data)

    def recv_exact(self, n):
        buf = bytearray()
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                return None
            buf += chunk
        return bytes(buf)

    def send(self, payload, ptype=0x04):
        size = PACKET - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b""]
        for i, chunk in enumerate(chunks):
            last = i == len(chunks) - 1
            self.request.sendall(struct.pack(">BBHHBB", ptype, 1 if last else 0, len(chunk) + 8, 0, i + 1, 0) + chunk)

    def handle(self):
        while True:
            ptype, data = self.read_message()
            if ptype is None:
                return
            if ptype == 0x12:
                self.send(self.prelogin())
            elif ptype == 0x10:
                self.send(self.login())
            elif ptype == 0x01:
                self.send(self.batch(data))
            elif ptype == 0x03:
                self.send(self.rpc(data))
            elif ptype == 0x06:
                self.send(done(0xFD, 0x0020))

    def prelogin(self):
        options = [(0x00, bytes([14, 0, 0, 0, 0, 0])), (0x01, b"\x02"), (0x02, b"\x00"), (0x03, b"\x00\x00\x00\x00"), (0x04, b"\x00")]
        offset = len(options) * 5 + 1
        head, body = bytearray(), bytearray()
        for token, value in options:
            head += struct.pack(">BHH", token, offset + len(body), len(value))
            body += value
        return bytes(head) + b"\xff" + bytes(body)

    def login(self):
        ack = b"\x01" + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar("tds-stand-in") + bytes([1, 0, 0, 0])
        return (envchange(1, b_varchar("master"), b_varchar(""))
                + envchange(7, bytes([5]) + COLLATION, b"\x00")
                + envchange(4, b_varchar(str(PACKET)), b_varchar("4096"))
                + struct.pack("<BH", 0xAD, len(ack)) + ack
                + done(0xFD, 0))

    def run(self, sql, params=(), token=0xFD):
        """Runs each statement in turn; returns the tokens of the result sets."""
        out, stmt = bytearray(), ""
        with self.lock:
            for ch in sql:
                stmt += ch
                if ch == ";" and sqlite3.complete_statement(stmt):
                    out += self.one(stmt, params, token)
                    stmt = ""
            if stmt.strip():
                out += self.one(stmt, params, token)
            self.db.commit()
        return bytes(out)

    def one(self, stmt, params, token):
        cur = self.db.execute(stmt, params)
        if cur.description is None:
            return b""
        rows = cur.fetchall()
        return result_set([d[0] for d in cur.description], rows) + done(token, 0x0011, len(rows))

    def batch(self, data):
        r = Reader(data)
        r.skip_all_headers()
        sql = data[r.pos:].decode("utf-16-le")
        try:
            return self.run(sql) + done(0xFD, 0)
        except Exception as e:  # noqa: BLE001 - every failure goes back to the client
            return error(str(e)) + done(0xFD, 0x0002)

    def rpc(self, data):
        r = Reader(data)
        r.skip_all_headers()
        n = r.u16()
        if n == 0xFFFF:
            proc = {10: "sp_executesql"}.get(r.u16(), "?")
        else:
            proc = r.take(n * 2).decode("utf-16-le")
        r.u16()
        params = []
        try:
            while r.pos < len(data):
                name = r.take(r.u8() * 2).decode("utf-16-le")
                r.u8()
                params.append((name, r.value()))
            if proc.lower() == "sp_executesql":
                bound = {name.strip().lstrip("@"): v for name, v in params[2:]}
                tokens = self.run(params[0][1], bound, 0xFF)
            else:
                tokens = self.procedure(proc, params)
            return tokens + struct.pack("<Bi", 0x79, 0) + done(0xFE, 0)
        except Exception as e:  # noqa: BLE001
            return error(str(e)) + done(0xFE, 0x0002)

    def procedure(self, proc, params):
        table = proc.split(".")[-1].strip("[]")
        with self.lock:
            cols = [c[1] for c in self.db.execute("select * from pragma_table_info(?)", (table,))]
        if not cols:
            raise LookupError("Could not find stored procedure '%s'." % proc)
        lower = {c.lower(): c for c in cols}
        where, values = [], []
        for name, value in params:
            col = lower.get(name.strip().lstrip("@").lower())
            if col is not None:
                where.append('"%s" = ?' % col)
                values.append(value)
        sql = 'select * from "%s"' % table + (" where " + " and ".join(where) if where else "")
        with self.lock:
            cur = self.db.execute(sql, values)
            rows = cur.fetchall()
        return result_set(cols, rows) + done(0xFF, 0x0011, len(rows))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    a = argparse.ArgumentParser()
    a.add_argument("--port", type=int, default=1433)
    a.add_argument("--db", default=":memory:")
    a.add_argument("--load", action="append", default=[], help="SQLite script run at start (sample rows)")
    o = a.parse_args()
    server = Server(("127.0.0.1", o.port), Handler)
    server.db = sqlite3.connect(o.db, check_same_thread=False)
    server.lock = threading.Lock()
    for script in o.load:
        with open(script, encoding="utf-8") as f:
            server.db.executescript(f.read())
    print("tds stand-in on 127.0.0.1:%d" % o.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()

#!/usr/bin/env python3
"""Stand-in for SQL Server, not the real server: it speaks the part of TDS that Mono's SqlClient uses
and hands every statement to SQLite. Each catalog is DATA_FOLDER/<catalog>.db, made from db/<catalog>.sql
when it is missing. Any login is accepted. Run: python3 stubs/sqlserver.py DATA_FOLDER"""
import glob, os, re, socketserver, sqlite3, struct, sys

SCHEMAS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "db")
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])


def b_varchar(text):
    data = text.encode("utf-16-le")
    return bytes([len(data) // 2]) + data


def us_varchar(text, unit=2):
    """A 2-byte length, in characters (or in bytes, with unit 1), then the UTF-16LE text."""
    data = text.encode("utf-16-le")
    return struct.pack("<H", len(data) // unit) + data


def done(token, status, command, count):
    return struct.pack("<BHHQ", token, status, command, count)


def error(message, token):
    body = struct.pack("<IBB", 50000, 1, 16) + us_varchar(message) + b_varchar("sqlserver.py") + b_varchar("") + struct.pack("<I", 1)
    return struct.pack("<BH", 0xAA, len(body)) + body + done(token, 0x02, 0, 0)


def create_catalogs(folder):
    """Makes <catalog>.db from db/<catalog>.sql where it is missing; answers the catalogs' names."""
    names = sorted(os.path.basename(p)[:-4] for p in glob.glob(os.path.join(SCHEMAS, "*.sql")))
    for name in names:
        path = os.path.join(folder, name + ".db")
        if not os.path.exists(path):
            new = sqlite3.connect(path)
            with open(os.path.join(SCHEMAS, name + ".sql")) as schema:
                new.executescript(schema.read())
            new.close()
    return names


def open_catalogs(folder, names, login):
    """One SQLite connection with every catalog attached under its own name, the login's first,
    so that unqualified names resolve there first."""
    db = sqlite3.connect(":memory:", isolation_level=None, check_same_thread=False)
    for name in sorted(names, key=lambda name: name.lower() != login.lower()):
        db.execute("ATTACH DATABASE ? AS [%s]" % name, (os.path.join(folder, name + ".db"),))
    return db


def column_type(values):
    """Whole numbers as int (bigint past its range), other numbers as float, the rest as nvarchar."""
    present = [v for v in values if v is not None]
    if present and all(isinstance(v, int) for v in present):
        size = 4 if all(-2**31 <= v < 2**31 for v in present) else 8
        return bytes([0x26, size]), lambda v: bytes([size]) + v.to_bytes(size, "little", signed=True)
    if present and all(isinstance(v, (int, float)) for v in present):
        return bytes([0x6D, 8]), lambda v: struct.pack("<Bd", 8, v)
    return bytes([0xE7]) + struct.pack("<H", 8000) + COLLATION, lambda v: us_varchar(str(v), 1)


def run(db, sql, params, token):
    """Runs one statement and answers its rows, or its changed-row count."""
    sql = re.sub(r"\.\s*\[?dbo\]?\s*\.", ".", sql, flags=re.I)
    try:
        cursor = db.execute(sql, params)
        if cursor.description is None:
            return done(token, 0x10, 0, max(cursor.rowcount, 0))
        rows = cursor.fetchall()
    except sqlite3.Error as e:
        return error(str(e), token)
    types = [column_type([row[i] for row in rows]) for i in range(len(cursor.description))]
    out = bytearray(struct.pack("<BH", 0x81, len(types)))
    for (info, _), column in zip(types, cursor.description):
        out += struct.pack("<IH", 0, 0x0001) + info + b_varchar(column[0])
    for row in rows:
        out.append(0xD1)
        for (info, encode), value in zip(types, row):
            out += (b"\xff\xff" if info[0] == 0xE7 else b"\x00") if value is None else encode(value)
    return bytes(out) + done(token, 0x10, 0xC1, len(rows))


def rpc_params(data, pos):
    """Reads the parameters of an RPC: {name without @: value}, in order."""
    params = {}
    while pos < len(data):
        length = data[pos]
        name = data[pos + 1:pos + 1 + 2 * length].decode("utf-16-le")
        pos += 2 + 2 * length  # the name, then its status byte
        kind = data[pos]
        if kind == 0x26:
            size = data[pos + 2]
            value = int.from_bytes(data[pos + 3:pos + 3 + size], "little", signed=True) if size else None
            pos += 3 + size
        elif kind == 0xE7 and data[pos + 1:pos + 3] != b"\xff\xff":
            size, = struct.unpack_from("<H", data, pos + 8)
            value = None if size == 0xFFFF else data[pos + 10:pos + 10 + size].decode("utf-16-le")
            pos += 10 + (0 if size == 0xFFFF else size)
        else:
            raise ValueError("parameter type 0x%02X (or nvarchar(max)) is not served" % kind)
        params[name.lstrip("@") or str(len(params))] = value
    return params


class Connection(socketserver.BaseRequestHandler):
    def receive(self):
        """Reads one message, packet by packet: its type and payload, or None at the end."""
        data = bytearray()
        while True:
            header = self.read(8)
            if header is None:
                return None, None
            length, = struct.unpack(">H", header[2:4])
            data += self.read(length - 8) or b""
            if header[1] & 0x01:
                return header[0], bytes(data)

    def read(self, size):
        data = b""
        while len(data) < size:
            more = self.request.recv(size - len(data))
            if not more:
                return None
            data += more
        return data

    def send(self, payload):
        chunks = [payload[i:i + 4088] for i in range(0, len(payload), 4088)] or [b""]
        for number, chunk in enumerate(chunks, 1):
            last = number == len(chunks)
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if last else 0, len(chunk) + 8, 0, number % 256, 0) + chunk)

    def handle(self):
        db = None
        while True:
            kind, data = self.receive()
            if kind is None:
                break
            if kind == 0x12:
                options = [(0, bytes([0x0F, 0x00, 0x07, 0xD0, 0, 0])), (1, b"\x02"), (2, b"\x00"), (3, b""), (4, b"\x00")]
                table, body, offset = bytearray(), bytearray(), 5 * len(options) + 1
                for token, value in options:
                    table += struct.pack(">BHH", token, offset + len(body), len(value))
                    body += value
                self.send(bytes(table) + b"\xff" + bytes(body))
            elif kind == 0x10:
                start, length = struct.unpack_from("<HH", data, 68)
                catalog = data[start:start + 2 * length].decode("utf-16-le")
                db = open_catalogs(self.server.folder, self.server.catalogs, catalog)
                changes = [bytes([1]) + b_varchar(catalog) + b_varchar("master"),
                           bytes([7, 5]) + COLLATION + b"\x00",
                           bytes([4]) + b_varchar("4096") + b_varchar("4096")]
                answer = b"".join(struct.pack("<BH", 0xE3, len(c)) + c for c in changes)
                ack = b"\x01" + bytes([0x74, 0, 0, 0x04]) + b_varchar("sqlserver.py") + bytes([15, 0, 0, 0])
                self.send(answer + struct.pack("<BH", 0xAD, len(ack)) + ack + done(0xFD, 0, 0, 0))
            elif kind == 0x01:
                skip, = struct.unpack_from("<I", data, 0)
                self.send(run(db, data[skip:].decode("utf-16-le"), {}, 0xFD))
            elif kind == 0x03:
                pos, = struct.unpack_from("<I", data, 0)
                length, = struct.unpack_from("<H", data, pos)
                pos += 2 + (2 if length == 0xFFFF else 2 * length) + 2
                try:
                    params = list(rpc_params(data, pos).items())
                    self.send(run(db, params[0][1], dict(params[2:]), 0xFE))
                except (ValueError, IndexError, struct.error) as e:
                    self.send(error(str(e), 0xFE))
            elif kind == 0x06:
                self.send(done(0xFD, 0x20, 0, 0))
        if db is not None:
            db.close()


if __name__ == "__main__":
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", 1433), Connection)
    server.folder = sys.argv[1]
    os.makedirs(server.folder, exist_ok=True)
    server.catalogs = create_catalogs(server.folder)
    print("SQL Server stand-in on 127.0.0.1:1433, catalogs in " + server.folder, flush=True)
    server.serve_forever()

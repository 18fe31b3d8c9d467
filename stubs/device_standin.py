#!/usr/bin/python3
"""Stand-in for the field stations and the radio base station (devices this machine lacks).

It plays a base station with field stations behind it or, when the input file has no "base"
or --direct is given, the file's first field station alone (direct mode), answering the text
protocol DataWorker and its subclasses speak. Every answer is computed from the state read from
the input file; what the program writes (#UC, #ST, #SN, #NR/#N2, #IR, #RR/#R2) is kept in memory.

  python3 stubs/device_standin.py FILE PORT [--direct]       TCP on 127.0.0.1:PORT
  python3 stubs/device_standin.py FILE --pty PATH [--direct] serial on a pseudo-terminal linked
                                                             at PATH and its upper-case form

For COM mode PATH is e.g. /dev/ttyUSB12 (Mono lists /dev/ttyS*, ttyUSB*, ttyACM*) and the program's
ComType is its upper-case form /DEV/TTYUSB12 (CyveVoPorter upper-cases port names); Mono needs
stubs/SerialPort.cs to talk to a pty. Input format: stubs/stations.example.json. A radio command to
a station with no primary or secondary route gets no answer; a station with "bad_user_crc" answers
'%' commands "Bad user CRC" until a good #UC; #DE shows 'b' below 11.0 V; a station with
"logging_restarts": false keeps logging stopped after a #UC.
"""
import datetime, json, os, re, socket, struct, sys, tty

BLOCK = 24  # records per #DA/#DR block; 'M' after the last one while more remain
EPOCH = datetime.datetime(1899, 12, 30)


def hex2(v):  # 16-bit value as 4 hex digits, low byte first
    s = "%04X" % (v & 0xFFFF)
    return s[2:] + s[:2]


def check(s):  # additive checksum of all characters, 2 hex digits
    return s + "%02X" % (sum(map(ord, s)) % 256)


def crc(body):  # CRC-16 reflected, poly 0x8408, init 0, over the body's hex-pair bytes
    c = 0
    for b in bytes.fromhex(body):
        c ^= b
        for _ in range(8):
            c = (c >> 1) ^ 0x8408 if c & 1 else c >> 1
    return hex2(c)


def stamp(t):
    return "%05d:%02d:%02d" % ((t - EPOCH).days, t.hour, t.minute)


def unstamp(s):
    d, h, m = re.match(r"(\d+):(\d+):(\d+)", s).groups()
    return EPOCH + datetime.timedelta(days=int(d), hours=int(h), minutes=int(m))


def f32(v):
    return "%08X" % struct.unpack("<I", struct.pack("<f", v))[0]


class Station:
    def __init__(self, d):
        c = d["config"]
        ch = c["channels"]
        self.cfg = "%02X" % c["version"] + hex2(d["number"]) + hex2(c["interval"]) + "%02X" % len(ch) \
            + "".join("%02X" % x for x in ch + [0] * (16 - len(ch))) \
            + hex2(c["pulse1_volume"]) + hex2(c["pulse2_volume"]) + "%02X" % ord(c["network_id"])
        if c["version"] > 2:
            self.cfg += "%02X%02X" % (c["pulse1_type"], c["pulse2_type"])
        if c["version"] > 3:
            self.cfg += "%02X" % ord(c.get("network_id2", "\0")) + f32(c["analog_zero"]) \
                + f32(c["well_depth"] if 14 in ch else c["analog_max"])
        self.radio, self.version, self.battery = d["radio_id"], d["version"], d["battery"]
        self.sn1, self.sn2, self.logging = d["sn1"], d["sn2"], d["logging"]
        self.offset = datetime.timedelta(minutes=d.get("clock_offset_minutes", 0))
        self.bad_crc = d.get("bad_user_crc", False)
        self.restarts = d.get("logging_restarts", True)
        self.immediate = (round(d["air_temperature"] * 10), d["state1"], d["state2"])
        self.readings = sorted((datetime.datetime.strptime(t, "%Y-%m-%d %H:%M"), v) for t, v in d["readings"])

    def number(self):
        return int(self.cfg[4:6] + self.cfg[2:4], 16)

    def prompt(self):
        return "SI.88 %03d>" % self.number()

    def block(self, after):
        n = int(self.cfg[10:12], 16)
        rest = [r for r in self.readings if after is None or r[0] > after]
        recs = ["%s%02X%02X" % (hex2((t - EPOCH).days), t.hour, t.minute)
                + "".join(hex2(x) for x in (v + [0] * n)[:n]) for t, v in rest[:BLOCK]]
        more = "M" if len(rest) > BLOCK else ""
        return "\r\n" + check("#00" + crc(self.cfg) + hex2(self.number()) + "%02X" % n + "*" + "*".join(recs) + more + "!")

    def answer(self, pre, cmd, param):
        if pre == "%" and self.bad_crc and cmd != "UC":
            return "\r\nBad user CRC"
        if cmd == "VE":
            return "\r\n" + self.version
        if cmd == "DE":
            return "\r\n%02d %05.2f %06d %06d %s %s %s\r\n" % (int(self.cfg[:2], 16), self.battery, self.sn1, self.sn2,
                                                            "B" if self.battery >= 11.0 else "b",
                                                            "L" if self.logging else "l", self.radio)
        if cmd == "RT":
            return "\r\n" + stamp(datetime.datetime.now() + self.offset)
        if cmd == "ST":
            self.offset = unstamp(param) - datetime.datetime.now().replace(second=0, microsecond=0)
            return "\r\nOK"
        if cmd == "DC":
            return "\r\n" + check("*" + self.cfg + "!")
        if cmd == "UC":
            m = re.match(r"\*([0-9A-F]+)!([0-9A-F]{2})$", param)
            size = {3: 58, 4: 76}.get(int(param[1:3], 16), 54) if m else 0
            if not m or len(m.group(1)) != size or check("*" + m.group(1) + "!") != param:
                return "\r\nBad user CRC" if pre == "%" else "\r\nChecksum error"
            self.cfg, self.logging, self.bad_crc = m.group(1), self.restarts, False
            return "\r\nOK"
        if cmd == "DA":
            return self.block(None)
        if cmd == "DR":
            return self.block(unstamp(param))
        if cmd == "DI":
            a, s1, s2 = self.immediate
            return "\r\n" + check("*00" + crc(self.cfg) + hex2(self.number()) + hex2(a) + hex2(s1) + hex2(s2) + "!")
        return ""


class Device:
    def __init__(self, data, direct):
        self.stations = [Station(s) for s in data["stations"]]
        self.base = None if direct or "base" not in data else dict(data["base"])
        if self.base:
            self.routes = {"1": [r.split() for r in self.base.get("primary", [])],
                           "2": [r.split() for r in self.base.get("secondary", [])]}

    def prompt(self):
        return "SI.92>" if self.base else self.stations[0].prompt()

    def answer(self, line):
        """The full reply to one command line, or None when the device stays silent."""
        pre, cmd, param = line[:1], line[1:3], line[3:]
        if line in ("x", "#", "##"):
            return "\r\n" + self.prompt()
        if cmd == "FR":
            return None  # forced reset: the device restarts instead of replying
        if cmd in ("hs", "ls"):
            return "\r\nChanging to %s baud\r\n" % ("115,200" if cmd == "hs" else "9600") + self.prompt()
        if not self.base:
            st = self.stations[0]
            if param.startswith(st.radio):
                param = param[12:]
            return st.answer(pre, cmd, param) + "\r\n" + st.prompt()
        b, body = self.base, ""
        two = "2" if cmd in ("N2", "R2", "A2") else "1"
        table = self.routes[two]
        if cmd == "BV":
            body = "\r\n" + b["version"]
        elif cmd == "RN":
            body = "\r\n" + b["network_id"]
        elif cmd == "RA":
            body = "\r\n" + b["radio_id"]
        elif cmd == "SN":
            b["network_id"], body = param, "\r\nOK"
        elif cmd in ("NR", "N2"):
            ids = param.split()
            if ids and ids[0].isdigit() and int(ids[0]) == len(ids) - 1 and all(re.match("[0-9A-F]{12}$", i) for i in ids[1:]):
                old = [i for i, r in enumerate(table) if r[0] == ids[1]]
                if old:
                    table[old[0]] = ids[1:]
                else:
                    table.append(ids[1:])
                body = "\r\nOK"
            else:
                body = "\r\nRoute error"
        elif cmd == "IR":
            self.routes = {"1": [], "2": []}
            body = "\r\nOK"
        elif cmd in ("RR", "R2"):
            if param.strip().isdigit() and 0 < int(param) <= len(table):
                del table[int(param) - 1]
                body = "\r\nOK"
            else:
                body = "\r\nNo such route"
        elif cmd in ("AD", "A2"):
            body = "".join("\r\n%d %s 0 00 00  %X%s" % (i + 1, r[0], len(r), "".join(" " + h for h in r[1:]))
                           for i, r in enumerate(table))
        elif cmd == "AR":
            ids = []
            for r in self.routes["1"] + self.routes["2"]:
                if r[0] not in ids:
                    ids.append(r[0])
            body = "\r\n" + "".join("*" + i for i in ids)
        elif cmd != "SE" and re.match("[0-9A-F]{12}", param):
            routed = [r[0] for r in self.routes["1"] + self.routes["2"]]
            st = [s for s in self.stations if s.radio == param[:12] and s.radio in routed]
            if not st:
                return None  # no route to that radio ID: no answer
            body = st[0].answer(pre, cmd, param[12:])
        return body + "\r\n" + self.prompt()


def serve_tcp(dev, port):
    srv = socket.create_server(("127.0.0.1", port))
    print("device stand-in on 127.0.0.1:%d (%s)" % (port, "base station" if dev.base else "field station alone"), flush=True)
    while True:
        conn, _ = srv.accept()
        with conn:
            line = b""
            while not line.endswith(b"\r") and line != b"x":
                data = conn.recv(1024)
                if not data:
                    break
                line += data
            reply = dev.answer(line.decode("ascii").rstrip("\r"))
            if reply is not None:
                conn.sendall(reply.encode("ascii"))


def serve_pty(dev, path):
    master, slave = os.openpty()
    tty.setraw(slave)
    for link in (path, path.upper()):
        os.makedirs(os.path.dirname(link), exist_ok=True)
        if os.path.lexists(link):
            os.unlink(link)
        os.symlink(os.ttyname(slave), link)
    print("device stand-in on %s, ComType %s (%s)" % (os.ttyname(slave), path.upper(),
          "base station" if dev.base else "field station alone"), flush=True)
    line = ""
    while True:
        for ch in os.read(master, 1024).decode("ascii", "replace"):
            if ch == "x" and not line:
                reply = dev.answer("x")
            elif ch == "\r":
                reply, line = dev.answer(line), ""
            else:
                line += ch.strip("\n")
                continue
            if reply is not None:
                os.write(master, reply.encode("ascii"))


if __name__ == "__main__":
    args = sys.argv[1:]
    direct = "--direct" in args
    if direct:
        args.remove("--direct")
    with open(args[0]) as f:
        device = Device(json.load(f), direct)
    if args[1] == "--pty":
        serve_pty(device, args[2])
    else:
        serve_tcp(device, int(args[1]))

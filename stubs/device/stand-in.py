#!/usr/bin/env python3
# Stand-in for the "Гранд Магистр" panel on the serial line (no device logic).
# It reads the program's requests on stdin (binary), cuts them into packets the way the
# program frames them, and writes to stdout the packet(s) that a text answer file maps to
# each request. `run` (next to this file) bridges it with socat to a pty linked where
# SerialPort.GetPortNames() lists it.
#
# Framing (see 001_Base/src/Base/ReadData.cs, CRC.cs):
#   0xAA frame : [0]=0xAA [1],[2]=addresses [3]=counter [4]=payload length n
#                [5..4+n]=payload (command code at [5]) [5+n]=CRC  -> 6+n bytes.
#                CRC = CRC.CRC_8: Dallas/Maxim CRC-8 (reflected, 0x8C) over every byte
#                before the last one, start value 0.
#   GM125 frame: [0]=50 (0x32) [1]=command [2],[3] [4],[5]=length n (hi, lo)
#                [6..5+n]=data, 4 bytes of SetCrc125's sum (sum of b[i]+i over the bytes
#                before it, least significant byte first), then 46 (0x2E) -> 11+n bytes.
#
# Answer file: one mapping per line   request-pattern => answer
#   request-pattern: bytes in hex; `??` any byte; `XX-YY` any byte from XX to YY; `CRC` the
#                    valid check of the bytes before it; a final `*` any rest (else the length
#                    must match).
#   answer:          bytes in hex; `CRC` computed here (1 byte for 0xAA frames,
#                    4 bytes for GM125 frames) over the answer bytes before it;
#                    `LEN` the length field (1 byte [4] for 0xAA, 2 bytes [4][5] for GM125);
#                    `Rn` copy byte n (decimal) of the request; `XX*N` byte XX N times;
#                    "text" the text's bytes in cp1251; `|` separates packets sent one after
#                    another; nothing after `=>` means stay silent.
#   `#` starts a comment; a line ending with `\` goes on in the next line.
#   Lines whose request patterns are written the same form a sequence: the 1st matching
#   request gets the 1st line's answer, the 2nd the 2nd, ...; after the last it repeats.
#   Requests no line matches get no answer. Everything done is logged on stderr.
import os
import select
import sys
import time


def crc8(data):
    """CRC.CRC_8 of the program: over all bytes given, start 0, result & 255."""
    crc = 0
    for dat in data:
        for _ in range(8):
            if (dat ^ crc) & 1:
                crc = ((crc >> 1) ^ 12) | 128
            else:
                crc >>= 1
            dat >>= 1
    return crc & 255


def sum125(data):
    """ReadData.SetCrc125: sum of (byte + index), 4 bytes, least significant first."""
    s = sum(b + i for i, b in enumerate(data)) & 0xFFFFFFFF
    return [s & 255, (s >> 8) & 255, (s >> 16) & 255, (s >> 24) & 255]


def tokens(text):
    """Split on blanks, keeping "quoted text" as one token."""
    out, i = [], 0
    while i < len(text):
        if text[i].isspace():
            i += 1
        elif text[i] == '"':
            j = text.index('"', i + 1)
            out.append(text[i:j + 1])
            i = j + 1
        else:
            j = i
            while j < len(text) and not text[j].isspace():
                j += 1
            out.append(text[i:j])
            i = j
    return out


def parse_pattern(text):
    items = []
    for t in tokens(text):
        u = t.upper()
        if u == '??':
            items.append(None)
        elif u in ('CRC', '*'):
            items.append(u)
        elif '-' in t:
            items.append(tuple(int(x, 16) for x in t.split('-')))
        else:
            items.append(int(t, 16))
    return items


def match(pattern, req):
    i = 0
    for n, p in enumerate(pattern):
        if p == '*':
            return True
        if p == 'CRC':
            if req[0] == 0xAA:
                if i >= len(req) or req[i] != crc8(req[:i]):
                    return False
                i += 1
            else:
                if req[i:i + 4] != bytes(sum125(req[:i])):
                    return False
                i += 4
            continue
        if i >= len(req):
            return False
        if isinstance(p, tuple):
            if not p[0] <= req[i] <= p[1]:
                return False
        elif p is not None and req[i] != p:
            return False
        i += 1
    return i == len(req)


def build_packet(text, req):
    out, marks = [], []
    for t in tokens(text):
        u = t.upper()
        if t.startswith('"'):
            out += list(t[1:-1].encode('cp1251'))
        elif u == 'CRC':
            if out and out[0] == 0xAA:
                out.append(crc8(out))
            else:
                out += sum125(out)
        elif u == 'LEN':
            marks.append(len(out))
            out += [0, 0] if out and out[0] == 50 else [0]
        elif u[0] == 'R' and u[1:].isdigit():
            out.append(req[int(u[1:])])
        elif '*' in t:
            b, n = t.split('*')
            out += [int(b, 16)] * int(n)
        else:
            out.append(int(t, 16))
    if marks:
        # LEN needs the final size: fill it in, then compute the CRC again
        out = list(out)
        for m in marks:
            if out[0] == 50:
                n = len(out) - 11
                out[m], out[m + 1] = (n >> 8) & 255, n & 255
            else:
                out[m] = (len(out) - 6) & 255
        if out[0] == 0xAA and 'CRC' in text.upper():
            out[-1] = crc8(out[:-1])
        elif out[0] == 50 and 'CRC' in text.upper():
            out[-5:-1] = sum125(out[:-5])
    return bytes(out)


def load(path):
    rules = []  # [pattern_text, pattern, [answers], next_index]
    by_text = {}
    with open(path, encoding='utf-8') as f:
        lines = f.read().split('\n')
    buf = ''
    for line in lines:
        line = line.split('#', 1)[0].rstrip()
        if line.endswith('\\'):
            buf += line[:-1] + ' '
            continue
        line = (buf + line).strip()
        buf = ''
        if not line:
            continue
        left, right = line.split('=>', 1)
        key = ' '.join(tokens(left.upper()))
        if key not in by_text:
            by_text[key] = [key, parse_pattern(left), [], 0]
            rules.append(by_text[key])
        by_text[key][2].append(right.strip())
    return rules


def frame_length(buf):
    """Length of the packet at the start of buf, 0 if more bytes are needed."""
    if buf[0] == 0xAA:
        return 6 + buf[4] if len(buf) >= 5 else 0
    if len(buf) >= 6:
        return 11 + (buf[4] << 8 | buf[5])
    return 0


def log(msg):
    sys.stderr.write('stand-in: ' + msg + '\n')
    sys.stderr.flush()


def main():
    if len(sys.argv) != 2:
        sys.stderr.write('usage: stand-in.py ANSWER-FILE\n')
        return 2
    rules = load(sys.argv[1])
    log('%d request patterns from %s' % (len(rules), sys.argv[1]))
    fin, fout = sys.stdin.fileno(), sys.stdout.fileno()
    buf = b''
    last = time.monotonic()
    while True:
        r, _, _ = select.select([fin], [], [], 0.5)
        if r:
            data = os.read(fin, 4096)
            if not data:
                return 0
            buf += data
            last = time.monotonic()
        elif buf and time.monotonic() - last > 1.0:
            log('dropped incomplete ' + buf.hex(' '))
            buf = b''
        while buf:
            if buf[0] not in (0xAA, 50):
                log('skipped byte %02x' % buf[0])
                buf = buf[1:]
                continue
            n = frame_length(buf)
            if n == 0 or len(buf) < n:
                break
            req, buf = buf[:n], buf[n:]
            if req[0] == 50 and req[-1] != 46:
                log('skipped byte 32 (no GM125 end byte 2e)')
                buf = req[1:] + buf
                continue
            log('request ' + req.hex(' '))
            for rule in rules:
                if match(rule[1], req):
                    answer = rule[2][rule[3]]
                    if rule[3] < len(rule[2]) - 1:
                        rule[3] += 1
                    for part in answer.split('|'):
                        if part.strip():
                            pkt = build_packet(part, req)
                            os.write(fout, pkt)
                            log('answer  ' + pkt.hex(' '))
                    if not answer.strip():
                        log('silent (empty answer)')
                    break
            else:
                log('no answer (no pattern matches)')


if __name__ == '__main__':
    sys.exit(main())

#!/usr/bin/env python3
"""Writes the config tables' binary files from the readable sources beside this script.

tables/<asset>.json holds one table: {"fields": [[name, type], ...], "rows": [{name: value}, ...]}.
Fields are listed in the order the row class reads them; a field missing from a row takes its type's
default (0, "", false, empty list or map). Types: int long bool float double string, list:T, map:K:V,
and the beans award_s (Type, Id, Count), mappoint_s (Floor, X, Y), petcommit_s (PetId, Count).
Every table that ConfigManager loads gets a file: those without a source are written empty (0 rows).

Encoding (read by stubs/Bright ByteBuf): little-endian int32/int64/float32/float64, bool as one byte,
sizes as int32, string = int32 UTF-8 byte count + bytes; a table = int32 row count + the rows.

Usage: python3 build.py [output folder, default ../config]
"""
import json, os, re, struct, sys

HERE = os.path.dirname(os.path.abspath(__file__))
MANAGER = os.path.join(HERE, '..', '..', '001_cfg', 'src', 'cfg', 'ConfigManager.cs')
BEANS = {'award_s': [('Type', 'int'), ('Id', 'int'), ('Count', 'int')],
         'mappoint_s': [('Floor', 'int'), ('X', 'int'), ('Y', 'int')],
         'petcommit_s': [('PetId', 'int'), ('Count', 'int')]}
FMT = {'int': '<i', 'long': '<q', 'bool': '<?', 'float': '<f', 'double': '<d'}


def default(t):
    if t in FMT:
        return False if t == 'bool' else 0
    if t == 'string':
        return ''
    if t.startswith('list:'):
        return []
    if t.startswith('map:'):
        return {}
    return {}


def write(out, t, v):
    if v is None:
        v = default(t)
    if t in FMT:
        out += struct.pack(FMT[t], v)
    elif t == 'string':
        b = v.encode('utf-8')
        out += struct.pack('<i', len(b)) + b
    elif t.startswith('list:'):
        out += struct.pack('<i', len(v))
        for e in v:
            write(out, t[5:], e)
    elif t.startswith('map:'):
        k, vt = t[4:].split(':', 1)
        out += struct.pack('<i', len(v))
        for key, val in v.items():
            write(out, k, int(key) if k in ('int', 'long') else key)
            write(out, vt, val)
    elif t in BEANS:
        fields = BEANS[t]
        if isinstance(v, list):
            v = dict(zip([n for n, _ in fields], v))
        for n, ft in fields:
            write(out, ft, v.get(n))
    else:
        raise ValueError('unknown type ' + t)


def build(src):
    out = bytearray()
    out += struct.pack('<i', len(src['rows']))
    for row in src['rows']:
        names = [n for n, _ in src['fields']]
        extra = set(row) - set(names)
        if extra:
            raise ValueError('unknown fields %s' % sorted(extra))
        for n, t in src['fields']:
            write(out, t, row.get(n))
    return bytes(out)


def main():
    dest = sys.argv[1] if len(sys.argv) > 1 else os.path.join(HERE, '..', 'config')
    os.makedirs(dest, exist_ok=True)
    names = re.findall(r'loadConfigByte\("(\w+)"\)', open(MANAGER, encoding='utf-8-sig').read())
    tables = os.path.join(HERE, 'tables')
    for name in sorted(set(names)):
        path = os.path.join(tables, name + '.json')
        if os.path.exists(path):
            try:
                data = build(json.load(open(path, encoding='utf-8')))
            except Exception as e:
                sys.exit('%s: %s' % (path, e))
        else:
            data = struct.pack('<i', 0)
        with open(os.path.join(dest, name + '.bytes'), 'wb') as f:
            f.write(data)
    unused = {f[:-5] for f in os.listdir(tables) if f.endswith('.json')} - set(names)
    if unused:
        sys.exit('sources of no table: %s' % sorted(unused))
    print('%d tables written to %s' % (len(set(names)), os.path.normpath(dest)))


if __name__ == '__main__':
    main()

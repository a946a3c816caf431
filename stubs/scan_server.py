#!/usr/bin/env python3
"""Stand-in for the scan server that APIHandler asks (GET /pl/scanner.php?api=KEY&id=ID&sid=SID).

The real server can't be had here, so this one answers from the requester's own address:
ip, city / koords-lat / isp from geoip.csv beside it, and ports by trying well-known TCP ports.
Usage: scan_server.py PORT   (listens on 127.0.0.1)
"""
import csv, hashlib, ipaddress, os, socket, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

WELL_KNOWN_PORTS = [21, 22, 23, 25, 80, 110, 135, 139, 443, 445, 3306, 3389, 5900, 8080]
GEOIP = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'geoip.csv')


def geoip_row(address):
    with open(GEOIP, newline='', encoding='utf-8') as f:
        for row in csv.DictReader(f):
            if ipaddress.ip_address(address) in ipaddress.ip_network(row['network']):
                return row
    return None


def open_ports(address):
    found = []
    for port in WELL_KNOWN_PORTS:
        try:
            socket.create_connection((address, port), timeout=0.3).close()
            found.append(str(port))
        except OSError:
            pass
    return ','.join(found)


def answer(api, address):
    if api == 'ip':
        return address
    if api == 'ports':
        return open_ports(address)
    row = geoip_row(address)
    if row is None:
        return ''
    if api == 'city':
        return row['city']
    if api == 'koords-lat':
        return row['latitude'] + ',' + row['longitude']
    return row['isp']


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        api, id_ = query.get('api'), query.get('id', '')
        if query.get('sid') != hashlib.md5(id_.encode('utf-8')).hexdigest():
            return self.reply(403, '')
        if api not in ('ip', 'city', 'koords-lat', 'isp', 'ports'):
            return self.reply(400, '')
        self.reply(200, answer(api, self.client_address[0]))

    def reply(self, status, body):
        data = body.encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'text/plain; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()

#!/usr/bin/env python3
"""Stand-in for the publisher's web servers: an HTTP proxy on 127.0.0.1 that serves the files below files/,
by host and path (the query is ignored). Start the example with http_proxy=http://127.0.0.1:PORT.

Usage: python3 stubs/server/serve.py [PORT]   (8642 by default)
"""
import os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'files')


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        host = url.hostname or (self.headers.get('Host') or '').split(':')[0]
        path = os.path.normpath(os.path.join(ROOT, host, url.path.lstrip('/')))
        if not path.startswith(ROOT + os.sep) or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, 'rb') as f:
            body = f.read()
        self.send_response(200)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8642
    ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()

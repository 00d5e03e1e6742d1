#!/usr/bin/env python3
# Stand-in for the product's update server, for tests and local runs only: it is not the
# vendor's server and knows no real releases. It listens on 127.0.0.1 (port from argv[1],
# 0 = any free port, printed on stdout as "port N") and knows one release, given on its
# command line: argv[2] name, argv[3] version, argv[4] notes. For each GET it compares the
# version the program sends (v=) with that release's and answers in the reply format
# UpdateInfo.parse reads: "1" with name=, version=, msg= lines when the release is newer,
# else "0". Each request line (path and query) is appended to the file named by argv[5],
# if given. Point the program at it with APP_UPDATE_URL=http://127.0.0.1:N/?
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

NAME, VERSION, NOTES = (sys.argv[2:5] + ["", "0", ""][len(sys.argv[2:5]):])
LOG = sys.argv[5] if len(sys.argv) > 5 else None


def numbers(version):
    return [int(part) if part.isdigit() else 0 for part in version.split(".")]


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if LOG:
            with open(LOG, "a") as log:
                log.write(self.path + "\n")
        asked = parse_qs(urlsplit(self.path).query).get("v", ["0"])[0]
        reply = "0"
        if numbers(VERSION) > numbers(asked):
            reply = "1\nname=%s\nversion=%s\nmsg=%s" % (NAME, VERSION, NOTES)
        body = reply.encode("ascii")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, format, *args):
        pass


server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print("port %d" % server.server_address[1], flush=True)
server.serve_forever()

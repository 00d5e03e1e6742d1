#!/usr/bin/env python3
# Stand-in for the product's update server, for tests and local runs only: it is not the
# vendor's server and knows no real releases. It listens on 127.0.0.1 (port from argv[1],
# 0 = any free port, printed on stdout as "port N") and answers every GET in the reply format
# UpdateInfo.parse reads: a first line with the availability code (0 none, 1 update,
# 2 other edition, 3 other product), then name=, version=, edition=, homepage=, msg= lines.
# The reply is fixed by argv[2] (default "0"); "\n" in it stands for a line break.
# Each request line (path and query) is appended to the file named by argv[3], if given.
# Point the program at it with APP_UPDATE_URL=http://127.0.0.1:N/?
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

REPLY = (sys.argv[2] if len(sys.argv) > 2 else "0").replace("\\n", "\n")
LOG = sys.argv[3] if len(sys.argv) > 3 else None


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if LOG:
            with open(LOG, "a") as log:
                log.write(self.path + "\n")
        body = REPLY.encode("ascii")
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

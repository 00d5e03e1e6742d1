#!/usr/bin/env python3
# Stand-in for the registration/activation server, for tests and local runs only. It ALWAYS
# refuses: every request, whatever name, code or machine it carries, gets the reply
# "code=10" (Error) with a refusal message, in the format StatusPresenter reads. It checks
# nothing, stores nothing and can never register the program.
# It listens on 127.0.0.1 (port from argv[1], 0 = any free port, printed on stdout as
# "port N"); each request line is appended to the file named by argv[2], if given.
# Point the program at it with APP_REGISTRATION_URL=http://127.0.0.1:N/
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

LOG = sys.argv[2] if len(sys.argv) > 2 else None
REFUSAL = b"code=10\nmsg=Registration refused by the local stand-in server.\n"


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if LOG:
            with open(LOG, "a") as log:
                log.write(self.path + "\n")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(REFUSAL)))
        self.end_headers()
        self.wfile.write(REFUSAL)

    do_POST = do_GET

    def log_message(self, format, *args):
        pass


server = HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 0), Handler)
print("port %d" % server.server_address[1], flush=True)
server.serve_forever()

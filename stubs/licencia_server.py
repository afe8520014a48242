"""Stand-in for the licence server: answers POST /api/licencia/uso for the serial in the JSON body.

It knows no serial, so it refuses every query with a JSON error. Usage: python3 stubs/licencia_server.py PORT
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Licencias(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/api/licencia/uso":
            self.send_error(404)
            return
        datos = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        cuerpo = json.dumps({"error": "Serie '%s' no registrada" % datos.get("serie")}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(cuerpo)))
        self.end_headers()
        self.wfile.write(cuerpo)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Licencias).serve_forever()

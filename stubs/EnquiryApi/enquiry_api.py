"""Stands in for the partner API's enquiry lookup (getViewEnquirys) on 127.0.0.1.

python3 enquiry_api.py DATA.json [PORT]
DATA.json maps each PAN to its enquiries; GET /HerokuCommonAPI/getViewEnquirys?pancrd=PAN
answers 200 with that PAN's list, and 404 for a PAN the file does not hold.
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlparse


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        pan = parse_qs(url.query).get("pancrd", [""])[0]
        if url.path != "/HerokuCommonAPI/getViewEnquirys" or pan not in ENQUIRIES:
            self.send_error(404)
            return
        body = json.dumps(ENQUIRIES[pan]).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    with open(sys.argv[1]) as data:
        ENQUIRIES = json.load(data)
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 8085
    HTTPServer(("127.0.0.1", port), Handler).serve_forever()

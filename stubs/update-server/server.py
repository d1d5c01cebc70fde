#!/usr/bin/env python3
"""Stand-in for the launcher's update server, for running the launcher on a machine without the real one.

Usage: server.py PORT FOLDER. Bound to 127.0.0.1. GET /pc/resource-manifest.json answers a manifest computed
from FOLDER at each request (version: the text of FOLDER/VERSION, which is not listed; files: path,
resourcePath, size, sha256); GET /pc/files/<path> answers that file's bytes; anything else is 404.
"""
import hashlib
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote

ROOT = os.path.abspath(sys.argv[2])


def manifest():
    files = []
    for folder, _, names in os.walk(ROOT):
        for name in sorted(names):
            full = os.path.join(folder, name)
            path = os.path.relpath(full, ROOT).replace(os.sep, "/")
            if path == "VERSION":
                continue
            with open(full, "rb") as f:
                data = f.read()
            files.append({"path": path, "resourcePath": "pc/files/" + path, "size": len(data),
                          "sha256": hashlib.sha256(data).hexdigest()})
    with open(os.path.join(ROOT, "VERSION")) as f:
        return {"version": f.read().strip(), "files": files}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        body = None
        if self.path == "/pc/resource-manifest.json":
            body = json.dumps(manifest()).encode()
        elif self.path.startswith("/pc/files/"):
            full = os.path.abspath(os.path.join(ROOT, unquote(self.path[len("/pc/files/"):])))
            if full.startswith(ROOT + os.sep) and os.path.isfile(full):
                with open(full, "rb") as f:
                    body = f.read()
        if body is None:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()

#!/usr/bin/env python3
"""Stand-in for the web server that publishes the utility's version file (www.taxhelpers.example).
Answers GET requests on 127.0.0.1, at the port given on the command line, with the files under stubs/www laid
out by the address's path. Proxy-style requests (the full address in the request line) are answered the same
way, so a program whose http_proxy points here gets these files whatever host it names.
Usage: python3 stubs/version-server.py 8085"""
import functools
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


root = os.path.join(os.path.dirname(os.path.abspath(__file__)), "www")
http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), functools.partial(Handler, directory=root)).serve_forever()

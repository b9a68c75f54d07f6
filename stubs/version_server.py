#!/usr/bin/env python3
"""Stand-in for VTS's version page and download server (python3 standard library only).

Serves on 127.0.0.1 what CmnProc.CheckVersionVector / CheckVersionBlog read:
  /version.txt    the version page: key=value lines (version, installer, download)
  /VTS_Setup.cmd  the "installer": a small Windows batch file that only says what it is
  /               the download page: a small HTML page that links the installer

Point VTS at it with   [COMMON] VersionCheckUrl=http://127.0.0.1:PORT/version.txt   in VTS.ini.
Usage: python3 stubs/version_server.py [--port 8765] [--version 2.8]
(--version 2.7, VTS's own, gives "latest version"; stopping the server gives the failure.)
"""
import argparse
import http.server

INSTALLER = (b"@echo off\r\n"
             b"echo VTS installer stand-in (stubs/version_server.py): nothing is installed.\r\n"
             b"timeout /t 3\r\n")


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=8765)
    ap.add_argument("--version", default="2.8", help="the newest version the page announces")
    args = ap.parse_args()
    base = f"http://127.0.0.1:{args.port}/"
    files = {
        "/version.txt": ("text/plain; charset=utf-8",
                         f"version={args.version}\ninstaller={base}VTS_Setup.cmd\ndownload={base}\n".encode()),
        "/VTS_Setup.cmd": ("application/octet-stream", INSTALLER),
        "/": ("text/html; charset=utf-8",
              f'<html><body><h1>VTS {args.version}</h1><a href="VTS_Setup.cmd">VTS_Setup.cmd</a></body></html>'.encode()),
    }

    class Handler(http.server.BaseHTTPRequestHandler):
        def do_GET(self):
            found = files.get(self.path.split("?")[0])
            if found is None:
                self.send_error(404)
                return
            self.send_response(200)
            self.send_header("Content-Type", found[0])
            self.send_header("Content-Length", str(len(found[1])))
            self.end_headers()
            self.wfile.write(found[1])

    server = http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print(f"serving version {args.version}: [COMMON] VersionCheckUrl={base}version.txt", flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()

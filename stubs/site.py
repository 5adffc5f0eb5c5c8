"""Stand-in for the classifieds site, which can't be had here: serves site.json on 127.0.0.1 at the port given as
its argument: /{category}?page=N a page of ads, /api/users/{id} a seller's profile data."""
import json, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

SITE = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), 'site.json')))


class Site(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        parts = url.path.strip('/').split('/')
        if parts[:2] == ['api', 'users'] and parts[2:] and parts[2] in SITE['users']:
            body = json.dumps({'data': SITE['users'][parts[2]]})
        elif len(parts) == 1 and parts[0] in SITE['categories']:
            page, size = int(parse_qs(url.query).get('page', ['1'])[0]), SITE['perPage']
            ads = SITE['categories'][parts[0]][(page - 1) * size:page * size]
            body = '<html><body>%s</body></html>' % ''.join(
                '<a class="ad" href="/ad/%(id)s" data-user="%(user)s">Ad %(id)s</a>' % ad for ad in ads)
        else:
            return self.send_error(404)
        self.send_response(200)
        self.end_headers()
        self.wfile.write(body.encode())


ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Site).serve_forever()
